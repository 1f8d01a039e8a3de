/*
 * Drives the encyclopedia panel. It builds the panel view from a prefab and reacts to bookmark
 * clicks by filling the tab. Familiars and plants become star-based card data read from the
 * collections model, while frames and vases become lists of decor texture names. Clicks on a card
 * open the collectable info panel. Initialize must run before Show, because Show reaches the view
 * it creates.
 */
using NGUI.AtlasGenerator;
using System.Collections.Generic;
using System.Linq;
using UnityDI;
using UnityEngine;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Items;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.System;

namespace DRARITEC.Patrol.UI
{
    public class EncyclopediaMediator : IDependent, IGuiPanel
    {
        private EncyclopediaMainView _view;

        [Dependency]
        public AtlasList AtlasList { private get; set; }

        [Dependency]
        public PrefabsProvider PrefabsProvider { private get; set; }

        [Dependency]
        public CollectionsModel CollectionsModel { protected get; set; }

        [Dependency]
        public CollectableGroupsDB CollectableGroupsDB { protected get; set; }

        [Dependency]
        public ItemDB ItemDB { protected get; set; }

        [Dependency]
        public CollectableInfoMediator CollectableInfoMediator { protected get; set; }

        [Dependency]
        public GuiControlsManager GuiControlsManager { get; set; }

        public GuiPanelID GuiPanelId { get { return GuiPanelID.Familiarpedia; } }


        /// <summary>
        /// Nothing to do after injection; the work starts in Initialize.
        /// </summary>
        public void OnInjected()
        {
        }

        /// <summary>
        /// Creates the view under uiRoot and subscribes to its bookmark, close and collectable
        /// events.
        /// </summary>
        public void Initialize(Transform uiRoot)
        {
            _view = NGUITools.AddChild(uiRoot.gameObject, PrefabsProvider.Encyclopedia.Value).GetComponent<EncyclopediaMainView>();
            _view.Initialize(AtlasList, PrefabsProvider.EncyclopediaCollectableItem.Value, PrefabsProvider.SpriteItem.Value, GuiControlsManager);

            _view.BookmarkClicked += OnBookmarkClicked;
            _view.CloseButtonClicked += Hide;
            _view.CollectableClicked += OnCollectableClicked;
        }

        /// <summary>
        /// Each opening resets the bookmarks and starts on the Familiars tab.
        /// </summary>
        public void Show()
        {
            _view.gameObject.SetActive(true);
            _view.ResetBookmarksToDefault();
            OnBookmarkClicked(EncyclopediaBookmarkID.Familiars);
        }

        public void Hide()
        {
            _view.gameObject.SetActive(false);
        }

        private void OnBookmarkClicked(EncyclopediaBookmarkID bookmarkID)
        {
            // The collectables tab is hidden first. Frames and Vases then draw only sprites, and
            // the two card tabs reopen it.
            HideAllTabs();

            switch (bookmarkID)
            {
                case EncyclopediaBookmarkID.Familiars:
                    _view.ShowCollectablesTab(GetFamiliarsData(), false);
                    break;
                case EncyclopediaBookmarkID.Plants:
                    _view.ShowCollectablesTab(GetPlantsData(), true);
                    break;
                case EncyclopediaBookmarkID.Frames:
                    // Keeps items that have a DecorComponent of Frame type and passes their
                    // texture names.
                    _view.ShowSprites(ItemDB.Items.Where(x => x.GetComponent<DecorComponent>() != null && x.GetComponent<DecorComponent>().DecorType == DecorType.Frame).Select(x=>x.GetTextureName()).ToArray());
                    break;
                case EncyclopediaBookmarkID.Vases:
                    _view.ShowSprites(ItemDB.Items.Where(x => x.GetComponent<DecorComponent>() != null && x.GetComponent<DecorComponent>().DecorType == DecorType.Vase).Select(x => x.GetTextureName()).ToArray());
                    break;
                default:
                    break;
            }
        }

        private void HideAllTabs()
        {
            _view.HideCollectablesTab();
        }

        /// <summary>
        /// Each familiar group gets its star ranks from the pedia. Its picture is the item at index
        /// (highest star - 1). For example, Stars {1,3} picks ItemsId[2]. A group with no stars
        /// keeps an empty sprite name.
        /// </summary>
        private List<EncyclopediaCollectableItemData> GetFamiliarsData()
        {
            List<EncyclopediaCollectableItemData> list = new List<EncyclopediaCollectableItemData>();

            foreach (var item in CollectableGroupsDB.Familiars)
            {
                EncyclopediaCollectableItemData itemData = new EncyclopediaCollectableItemData();
                itemData.CollectableGroupID = item.Name;
                itemData.Stars = CollectionsModel.Pedia.GetStarsByName(itemData.CollectableGroupID);
                itemData.SpriteName = string.Empty;

                if (itemData.Stars.Count > 0)
                {
                    // ItemsId must have at least as many entries as the highest star rank.
                    var itemForTexture = item.ItemsId[itemData.Stars.Max() - 1];
                    itemData.SpriteName = ItemDB.GetById(itemForTexture).GetTextureName();
                }

                list.Add(itemData);
            }

            return list;
        }

        private List<EncyclopediaCollectableItemData> GetPlantsData()
        {
            List<EncyclopediaCollectableItemData> list = new List<EncyclopediaCollectableItemData>();

            foreach (var item in CollectableGroupsDB.Plants)
            {
                EncyclopediaCollectableItemData itemData = new EncyclopediaCollectableItemData();
                itemData.CollectableGroupID = item.Name;
                itemData.Stars = CollectionsModel.Pedia.GetStarsByName(itemData.CollectableGroupID);
                itemData.SpriteName = string.Empty;

                if (itemData.Stars.Count > 0)
                {
                    var textureIndex = itemData.Stars.Max() - 1;

                    // For plants, rank 4 (index 3) is mapped to index 1. Stars {1,4} therefore
                    // shows ItemsId[1], as rank 2 would.
                    if (textureIndex == 3)
                        textureIndex = 1;

                    var itemForTexture = item.ItemsId[textureIndex];

                    itemData.SpriteName = ItemDB.GetById(itemForTexture).GetTextureName();
                }

                list.Add(itemData);
            }

            return list;
        }

        private void OnCollectableClicked(string collectableGroupID)
        {
            // Forwards the clicked group ID to the info panel.
            CollectableInfoMediator.ShowCollectableInfo(collectableGroupID);
        }
    }
}
