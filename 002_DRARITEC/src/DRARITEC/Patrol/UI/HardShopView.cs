/*
 * Shows a scrollable vertical list of shop wares, one row per ware, and turns its button clicks
 * and each row's transaction request into its own events. Initialize must run before BuildGrid,
 * because rows are made from the stored prefab and are given the stored atlas list. Each rebuild
 * first unsubscribes from the old rows and removes them.
 */
using DRARITEC.Patrol.Helpers;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class HardShopView : MonoBehaviour
    {
        #region - Events -

        /// <summary>
        /// Both events start with an empty delegate, so raising them when nobody has subscribed
        /// does not throw.
        /// </summary>
        public event Action CloseButtonClicked = () => { };
        public event Action<ShopWare> TransactionStarted = (x) => { };

        #endregion

        #region - Fields -

        [SerializeField] private UIButton _faderButton;
        [SerializeField] private UIGrid _showcase;
        [SerializeField] private UIScrollView _scrollView;
        [SerializeField] private UIButton _closeButton;

        private NGUI.AtlasGenerator.AtlasList _atlasList;
        private GameObject _hardShopWarePrefab;

        #endregion

        #region - Initialize -

        public void Initialize(NGUI.AtlasGenerator.AtlasList atlasList, GameObject hardShopWarePrefab)
        {
            _atlasList = atlasList;
            _hardShopWarePrefab = hardShopWarePrefab;
        }

        #endregion

        #region - Actions -

        /// <summary>
        /// Clears the old rows and then adds one row child per ware in list order. Each row is
        /// bound to the shared scroll view and its transaction event is forwarded. The scroll
        /// position is reset once all rows exist.
        /// </summary>
        public void BuildGrid(List<ShopWare> wares)
        {
            ClearGrid();

            foreach (ShopWare ware in wares)
            {
                GameObject warePresenter = NGUITools.AddChild(_showcase.gameObject, _hardShopWarePrefab);
                // Each row's Y is the cell height times its index in the list. With a cellHeight
                // of 100, the third ware sits at y 200. IndexOf returns the first equal entry, so
                // a ware that appears twice gets the position of its first occurrence.
                warePresenter.transform.localPosition = new Vector2(0f, _showcase.cellHeight * wares.IndexOf(ware));
                HardShopWareView hardShopWareView = warePresenter.GetComponent<HardShopWareView>();
                UIDragScrollView uiDragScrollView = warePresenter.GetComponent<UIDragScrollView>();
                // Binding the row to the scroll view lets a drag that starts on a row move the
                // whole list.
                uiDragScrollView.scrollView = _scrollView;

                hardShopWareView.Initialize(ware, _atlasList);
                hardShopWareView.WareTransactionStarted += OnWareTransactionStarted;
            }

            // This runs after all rows are added, so the reset works against the new content.
            _scrollView.ResetPosition();
        }

        #endregion

        #region - MonoBehaviour -

        private void Start()
        {     
            // The fader and the close button both raise the same close event.
            _faderButton.onClick.Add(new EventDelegate(() => { CloseButtonClicked(); }));
            _closeButton.onClick.Add(new EventDelegate(() => { CloseButtonClicked(); }));
        }

        private void OnDestroy()
        {
            _faderButton.onClick.Clear();
        }

        #endregion

        #region - Internal -

        /// <summary>
        /// Unsubscribing comes before deletion, so rows that are being removed keep no handler that
        /// points back at this view.
        /// </summary>
        private void ClearGrid()
        {
            HardShopWareView[] wares = _showcase.GetComponentsInChildren<HardShopWareView>();
    
            foreach (HardShopWareView ware in wares)
            {
                ware.WareTransactionStarted -= OnWareTransactionStarted;
            }

            GameUtils.DeleteChildrenSoftly(_showcase.transform);
        }

        private void OnWareTransactionStarted(ShopWare ware)
        {
            TransactionStarted(ware);
        }

        #endregion
    }
}
