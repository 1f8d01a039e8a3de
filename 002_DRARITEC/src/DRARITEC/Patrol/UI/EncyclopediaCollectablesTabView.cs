/*
 * Builds one encyclopedia tab inside an NGUI grid, either as collectable cards or as plain
 * sprites. Each build first unsubscribes and deletes the old children, then sets the cell size and
 * the column count, fills the grid and resets the scroll view. Clicks on cards are forwarded
 * through CollectableClicked. Initialize must supply the atlas list and the two prefabs before any
 * BuildGrid call.
 */
using NGUI.AtlasGenerator;
using System;
using System.Collections.Generic;
using UnityEngine;
using DRARITEC.Patrol.Helpers;

namespace DRARITEC.Patrol.UI
{
    public sealed class EncyclopediaCollectablesTabView : MonoBehaviour
    {
        /// <summary>
        /// Cards per row in the collectable layout.
        /// </summary>
        private const int ColumnWidth = 4;

        [SerializeField]
        private UIScrollView _scrollView;

        [SerializeField]
        private UIGrid _grid;

        private AtlasList _atlasList;

        private GameObject _familiarItemPrefab;
        private GameObject _spriteItemPrefab;

        public event Action<string> CollectableClicked = delegate { };

        public void Initialize(AtlasList atlasList, GameObject familiarItemPrefab, GameObject spriteItemPrefab)
        {
            _atlasList = atlasList;
            _familiarItemPrefab = familiarItemPrefab;
            _spriteItemPrefab = spriteItemPrefab;
        }

        public void BuildGrid(List<EncyclopediaCollectableItemData> data, bool isPlant)
        {
            ClearGrid();
            _grid.cellHeight = 290;
            _grid.cellWidth = 200;
            _grid.maxPerLine = ColumnWidth;

            // Cards are placed by hand: i counts items, j counts rows and k counts columns. Six
            // items fill row 0 with k 0..3, then row 1 with k 0..1. Item 5 lands at (200, -290).
            for (int i = 0, j = 0; i < data.Count; j++)
            {
                for (int k = 0; k < ColumnWidth && i < data.Count; k++, i++)
                {
                    var collectableItem = NGUITools.AddChild(_grid.gameObject, _familiarItemPrefab);
                    collectableItem.transform.localPosition = new Vector2(_grid.cellWidth * k, _grid.cellHeight * j * -1);
                    var collectableItemView = collectableItem.GetComponent<EncyclopediaCollectableItemView>();
                    collectableItemView.InitializeCollectableView(_atlasList, data[i], isPlant, _scrollView);
                    // This adds the delegate that CollectableClicked holds at this moment.
                    // Handlers added to the tab's event later are not forwarded to already-built
                    // cards.
                    collectableItemView.FamiliarCardClicked += CollectableClicked;
                }
            }

            _scrollView.ResetPosition();
        }

        /// <summary>
        /// Sprite tiles use five 150-pixel columns and let the grid position them through
        /// Reposition.
        /// </summary>
        public void BuildGrid(string[] names)
        {
            ClearGrid();
            _grid.cellHeight = 150;
            _grid.cellWidth = 150;
            _grid.maxPerLine = 5;

            foreach (var name in names)
            {
                GameObject sprite = NGUITools.AddChild(_grid.gameObject, _spriteItemPrefab);
                UISprite uiSprite = sprite.GetComponent<UISprite>();
                uiSprite.spriteName = name;
                // If no atlas holds the name, the sprite keeps the prefab's atlas with the new
                // sprite name.
                var atlas = _atlasList.GetAtlasByTextureName(name);

                if (atlas != null)
                {
                    uiSprite.atlas = atlas;
                }

                uiSprite.MakePixelPerfect();
            }

            _grid.Reposition();
            _scrollView.ResetPosition();
        }

        /// <summary>
        /// Unsubscribes every card from the forwarded handler before the children are deleted.
        /// </summary>
        private void ClearGrid()
        {
            var collectableViews = _grid.GetComponentsInChildren<EncyclopediaCollectableItemView>();

            foreach (var view in collectableViews)
            {
                view.FamiliarCardClicked -= CollectableClicked;
            }

            GameUtils.DeleteChildrenSoftly(_grid.transform);
        }
    }
}
