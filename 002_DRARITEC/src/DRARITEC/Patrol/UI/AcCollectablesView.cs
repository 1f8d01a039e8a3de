/*
 * Builds a horizontal row of AcCollectableItemView objects from a prefab under _content and
 * forwards each item's selection as CollectableSelectionItemClicked. Initialize must come first,
 * because it creates the list that BuildGrid and ClearGrid work on. Each BuildGrid call
 * unsubscribes from and removes the previous items before it adds new ones. The item whose group
 * ID equals FocusedStackId also gets a tutorial HighlightPoint.
 */
namespace DRARITEC.Patrol.UI
{
    using global::System.Collections.Generic;
    using DRARITEC.Patrol.Helpers;
    using DRARITEC.Patrol.TutorialHiglights;
    using UnityEngine;
    using global::System;

    public class AcCollectablesView : MonoBehaviour
    {
        /// <summary>
        /// Compared with each collectable's group ID in BuildGrid to decide which item receives the
        /// highlight point.
        /// </summary>
        private const string FocusedStackId = "_Sadness";

        [SerializeField]
        private UIGrid _grid;

        [SerializeField]
        private UIScrollView _scrollView;

        [SerializeField]
        private Transform _content;

        /// <summary>
        /// Tracks the current items so ClearGrid can unsubscribe from them before they are removed.
        /// </summary>
        private List<AcCollectableItemView> _instantiatedItems;

        private NGUI.AtlasGenerator.AtlasList _atlasList;

        private GameObject _collectableSelectionItemPrefab;

        public event Action<AcCollectableItemDefinition> CollectableSelectionItemClicked = (x) => { };

        public void Initialize(NGUI.AtlasGenerator.AtlasList atlasList, GameObject collectableSelectionItemPrefab)
        {
            _atlasList = atlasList;

            _collectableSelectionItemPrefab = collectableSelectionItemPrefab;

            _instantiatedItems = new List<AcCollectableItemView>();
        }

        public void BuildGrid(List<AcCollectableItemDefinition> collectables)
        {
            ClearGrid();

            foreach (AcCollectableItemDefinition collectable in collectables)
            {
                // The prefab must carry both an AcCollectableItemView and a UIDragScrollView,
                // since both are fetched from the new child below.
                var selectableItemObject = NGUITools.AddChild(_content.gameObject, _collectableSelectionItemPrefab);

                // X is cellWidth × (index − 1), so the first item sits one cell left of the
                // origin: with cellWidth 100, indexes 0, 1, 2 give -100, 0, 100. IndexOf returns
                // the first match, so a definition listed twice gets the same position both times.
                selectableItemObject.transform.localPosition = new Vector2(_grid.cellWidth * (collectables.IndexOf(collectable) - 1), 0f);

                var item = selectableItemObject.GetComponent<AcCollectableItemView>();

                // Lets drags that start on an item scroll the shared scroll view.
                selectableItemObject.GetComponent<UIDragScrollView>().scrollView = _scrollView;

                item.Initialize(_atlasList, collectable);

                item.CollectableItemSelected += OnCollectableItemClick;

                _instantiatedItems.Add(item);

                if (collectable.CollectableGroupID == FocusedStackId)
                {
                    HighlightPoint hight = selectableItemObject.AddComponent<HighlightPoint>();
                    // More than one collectable with the focused ID each get their own highlight
                    // point.
                    hight.Name = PointName.AtticStoragePhotoPackToSelect;
                }
            }

            // Runs after all children are added so the scroll view resets against the finished
            // row.
            _scrollView.ResetPosition();
        }

        private void ClearGrid()
        {
            foreach (AcCollectableItemView instantiatedItem in _instantiatedItems)
            {
                // Detaching first stops old items from reaching OnCollectableItemClick once the
                // list no longer tracks them.
                instantiatedItem.CollectableItemSelected -= OnCollectableItemClick;
            }

            _instantiatedItems.Clear();

            _content.DeleteChildrenSoftly();
        }

        private void OnCollectableItemClick(AcCollectableItemDefinition collectableItem)
        {
            CollectableSelectionItemClicked(collectableItem);
        }
    }
}
