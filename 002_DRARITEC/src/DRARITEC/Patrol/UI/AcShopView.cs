/*
 * Builds a vertical, scrollable list of shop items from definitions, one prefab instance per item
 * under _content. Each rebuild first unsubscribes and removes the old items. When an item reports
 * selection, every item's marker is cleared and the definition is passed on through
 * DeliveryShopItemSelectClicked. Initialize must run first, because BuildGrid instantiates the
 * prefab it stores.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Patrol.Helpers;
using NGUI.AtlasGenerator;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class AcShopView : MonoBehaviour
    {
        public event Action <AcShopItemDefinition> DeliveryShopItemSelectClicked = x => { };
        [SerializeField]
        private Transform _content;
        [SerializeField]
        private UIGrid _grid;
        [SerializeField]
        private UIScrollView _scrollView;

        private AtlasList _atlasList;
        private GameObject _shopItemPrefab;

        public void Initialize(AtlasList atlasList, GameObject shopItemPrefab)
        {
            _atlasList = atlasList;
            _shopItemPrefab = shopItemPrefab;
        }

        public void BuildGrid(List<AcShopItemDefinition> shopItems)
        {
            ClearGrid();
            var i = 0;

            foreach (AcShopItemDefinition data in shopItems)
            {
                var item = NGUITools.AddChild(_content.gameObject, _shopItemPrefab);
                // i counts down from 0, so items go downward one cell at a time: with cellHeight
                // 100 the y positions are 0, -100, -200.
                item.transform.localPosition = new Vector2(0, _grid.cellHeight * i);
                var view = item.GetComponent<AcShopItemView>();
                // Each item forwards drags to the shared scroll view, so the list scrolls when
                // dragged on an item.
                item.GetComponent<UIDragScrollView>().scrollView = _scrollView;
                view.Initialize(_atlasList, data);
                view.DeliveryShopItemSelected += OnDeliveryShopItemSelected;
                i--;
            }

            // Moves the scroll view back to its start after the contents change.
            _scrollView.ResetPosition();
        }

        /// <summary>
        /// Handlers are removed before the children are deleted. Only active items are found,
        /// because GetComponentsInChildren skips inactive objects by default.
        /// </summary>
        private void ClearGrid()
        {
            foreach (AcShopItemView view in _content.GetComponentsInChildren<AcShopItemView>())
            {
                view.DeliveryShopItemSelected -= OnDeliveryShopItemSelected;
            }

            GameUtils.DeleteChildrenSoftly(_content);
        }

        /// <summary>
        /// Only hides markers here; showing the marker on the chosen item is not done in this
        /// class.
        /// </summary>
        private void OnDeliveryShopItemSelected(AcShopItemDefinition data)
        {
            foreach (AcShopItemView view in _content.GetComponentsInChildren<AcShopItemView>())
            {
                view.HideSelectionMarker();
            }

            DeliveryShopItemSelectClicked(data);
        }
    }
}
