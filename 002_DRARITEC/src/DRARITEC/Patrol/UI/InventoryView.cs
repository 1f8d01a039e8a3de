/*
 * Draws the inventory panel with NGUI. It shows currency and stack counters, lays item cells out
 * as a fixed four-column grid under a scroll view, and turns its button clicks into plain C#
 * events for the mediator. Initialize must receive the item and row prefabs before BuildGrid is
 * called. Button wiring happens in Start and is removed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Helpers;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class InventoryView : MonoBehaviour
    {
		/// <summary>
		/// Cells per row; BuildGrid starts a new row after this many items.
		/// </summary>
		private const int InventoryColumns = 4;

        [SerializeField] private UIButton _closeButton;
        [SerializeField] private UIGrid _inventory;
        [SerializeField] private UILabel _currencySoftQuantityLabel;
        [SerializeField] private UILabel _currencyHardQuantityLabel;
        [SerializeField] private UILabel _currentStacksLabel;
        [SerializeField] private UILabel _maxStacksLabel;
        [SerializeField] private UIButton _bankButton;
        [SerializeField] private UIButton _sellButton;
        [SerializeField] private UIScrollView _scrollView;
        [SerializeField] private GameObject[] _hardChestIcons;
        [SerializeField] private UILabel _increasePrice;
        [SerializeField] private UIButton _increaseButton;

        /// <summary>
        /// Each event starts with an empty delegate, so a button click can raise it even when
        /// nothing has subscribed.
        /// </summary>
        public event Action CloseButtonClicked = delegate { };
        public event Action BankButtonClicked	= delegate { };
        public event Action SellButtonClicked	= delegate { };
        public event Action IncreaseButtonClicked	= delegate { };

        private GameObject _inventoryItemPrefab;
        private GameObject _inventoryGridRowPrefab;

        public void Initialize(GameObject inventoryItemPrefab, GameObject inventoryGridRowPrefab)
        {
            _inventoryItemPrefab = inventoryItemPrefab;
            _inventoryGridRowPrefab = inventoryGridRowPrefab;
        }

        public void UpdateValues(int currencySoft, int currencyHard, int currentStacks, int maxStacks, int increasePrice)
        {
            _currencySoftQuantityLabel.text = currencySoft.ToString();
            _currencyHardQuantityLabel.text = currencyHard.ToString();
            _currentStacksLabel.text = currentStacks.ToString();
            _maxStacksLabel.text = maxStacks.ToString();
            _increasePrice.text =increasePrice.ToString();
        }

        public void BuildGrid(List<InventoryItem> items, NGUI.AtlasGenerator.AtlasList atlasList)
        {
            // Old rows and items are removed first, so repeated builds do not stack cells on top
            // of each other.
            ClearGrid();

            int numberOfItem = 0;
            int numberOfRow = 0;
            // For example, 10 items produce three rows of 4, 4 and 2 cells; item 9 sits at column
            // 1 of row 2, at x = cellWidth and y = -2 × cellHeight. An empty list builds no rows.
            while (numberOfItem < items.Count)
            {
                // Rows and items are both direct children of the grid and are positioned by hand.
                // The row's UIDragScrollView gets the scroll view, so dragging on a row scrolls
                // the list.
                GameObject row = NGUITools.AddChild(_inventory.gameObject, _inventoryGridRowPrefab); //grid rows
				row.GetComponent<UIDragScrollView>().scrollView = _scrollView;
                // Rows go downward, so y is negative and grows in size with the row index.
                row.transform.localPosition = new Vector2(0, _inventory.cellHeight * numberOfRow * -1);

                for (int i = 0; i < InventoryColumns && numberOfItem < items.Count; i++, numberOfItem++)
                {
                    GameObject item = NGUITools.AddChild(_inventory.gameObject, _inventoryItemPrefab); //grid items
                    item.transform.localPosition = new Vector2(_inventory.cellWidth * i, _inventory.cellHeight * numberOfRow * -1);
                    InventoryItemView inventoryItemView = item.GetComponent<InventoryItemView>();
                    inventoryItemView.Initialize(items[numberOfItem], atlasList);
                }
                numberOfRow++;
            }
            
        }

        public void EnableSellButton(bool enable){
            _sellButton.gameObject.SetActive(enable);
        }

        /// <summary>
        /// Needs at least two icons: index 0 is shown when the hard reward is not available, and
        /// index 1 when it is.
        /// </summary>
        public void SetHardChestState(bool canGetHardReward){
            _hardChestIcons[0].SetActive(!canGetHardReward);
            _hardChestIcons[1].SetActive(canGetHardReward);
        }

        private void ClearGrid()
        {
            _inventory.transform.DeleteChildrenSoftly();
        }

        public void Start()
		{
            // Connects the NGUI button clicks to the events above; OnDestroy clears these handler
            // lists again.
            _closeButton.onClick.Add(new EventDelegate(() => CloseButtonClicked()));
            _bankButton.onClick.Add(new EventDelegate(() => BankButtonClicked()));
            _sellButton.onClick.Add(new EventDelegate(() => SellButtonClicked()));
            _increaseButton.onClick.Add(new EventDelegate(() => IncreaseButtonClicked()));
		}

        public void OnDestroy()
        {
            _closeButton.onClick.Clear();
            _bankButton.onClick.Clear();
            _sellButton.onClick.Clear();
            _increaseButton.onClick.Clear();
        }
    }
}
