/*
 * Fills a carousel of collectible cards for one collectible group. It hides all bookmarks, cards
 * and requirement widgets, then turns on one bookmark and one card for each star level the
 * encyclopedia records for the group, and gives each card its item sprite. It shows the unlock and
 * tool requirement widgets when the player lacks them. Initialize must run before
 * SetCollectableInfoCarouselView, because the latter reads the models and databases stored there.
 * Awake fetches the rotator on the same object, which is told which star levels are active.
 */
using System.Collections.Generic;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Items;
using NGUI.AtlasGenerator;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class CollectableInfoCarouselView: MonoBehaviour
    {
        private CollectableCardRotator _rotator;

        [SerializeField] private GameObject _requiredUnlockWidget;
        [SerializeField] private UILabel _requiredUnlockLabel;

        [SerializeField] private GameObject _requiredToolWidget;
        [SerializeField] private UILabel _requiredToolLabel;
        [SerializeField] private GameObject[] _bookmarks;

        [SerializeField] private CollectableCardView[] _cards;

        [SerializeField] private GameObject _emptyCard;
        
        private AtlasList _atlasList;
        private CollectionsModel _collectionsModel;
        private UnlocksModel _unlocksModel;
        private ToolsModel _toolsModel;
        private UnlocksDB _unlocksDB;
        private ItemDB _itemDB;

        public void Initialize(AtlasList atlasList, CollectionsModel collectionsModel, UnlocksModel unlocksModel, ToolsModel toolsModel, UnlocksDB unlocksDB, ItemDB itemDB)
        {
            _atlasList = atlasList;
            _collectionsModel = collectionsModel;
            _unlocksModel = unlocksModel;
            _toolsModel = toolsModel;
            _unlocksDB = unlocksDB;
            _itemDB = itemDB;
        }

        /// <summary>
        /// Everything is switched off first so the view can be reused for another group; without
        /// this, cards and widgets from the previous group would stay visible.
        /// </summary>
        public void SetCollectableInfoCarouselView(CollectibleGroup cg)
        {
            foreach (var bookmark in _bookmarks) {
                bookmark.SetActive(false);
            }

            foreach (var card in _cards) {
                card.gameObject.SetActive(false);
            }

            _requiredUnlockWidget.SetActive(false);
            _requiredToolWidget.SetActive(false);

            // An empty list shows only the placeholder card.
            List<int> activeCards = _collectionsModel.Pedia.GetStarsByName(cg.Name);
           _rotator.SetActiveCards(activeCards);
            _emptyCard.SetActive(activeCards.Count == 0);

            // Star value n turns on bookmark n-1, so values must lie between 1 and the bookmark
            // count. The card slot is the value's position in the list, so cards fill in list
            // order: a list [1, 3] lights bookmarks 0 and 2 but cards 0 and 1.
            foreach (int stars in activeCards) {
                _bookmarks[stars - 1].SetActive(true);
                _cards[activeCards.IndexOf(stars)].gameObject.SetActive(true);
                // The item index follows the star value, except that four-star plants use
                // ItemsId[1]. A four-star familiar uses ItemsId[3], while a four-star plant uses
                // ItemsId[1].
                int itemIndex = stars - 1;
                if (stars == 4 && cg.GroupType == CollectibleGroup.CollectibleGroupType.Plants) {
                    itemIndex = 1;
                }
                string spriteName = _itemDB.GetById(cg.ItemsId[itemIndex]).GetTextureName();
                _cards[activeCards.IndexOf(stars)]
                    .SetTextures(_atlasList, cg.GroupType == CollectibleGroup.CollectibleGroupType.Plants, stars,
                        spriteName);
            }

            // The widget appears only when the location is not complete and the database has
            // unlock data for it; its label is the localized unlock name.
            if (_unlocksModel.GetUnlockState(cg.OpenLocation) != UnlockState.Complete) {
                var unlockDefinition = _unlocksDB.GetLocationUnlockData(cg.OpenLocation);
                if (unlockDefinition != null) {
                    _requiredUnlockWidget.SetActive(true);
                    _requiredUnlockLabel.text = Localization.Get(unlockDefinition.Name);
                }
            } 
            
            // Familiars check the camera level and plants the sickle level; other group types never
            // show the tool requirement.
            if (cg.GroupType == CollectibleGroup.CollectibleGroupType.Familiars && _toolsModel.CameraLevel < cg.Level) {
                _requiredToolWidget.SetActive(true);
                // The label shows the required level, so camera level 2 against group level 3
                // shows "3".
                _requiredToolLabel.text = cg.Level.ToString();
            } else if (cg.GroupType == CollectibleGroup.CollectibleGroupType.Plants && _toolsModel.SickleLevel < cg.Level) {
                _requiredToolWidget.SetActive(true);
                _requiredToolLabel.text = cg.Level.ToString();
            }
        }

        private void Awake()
        {
            _rotator = GetComponent<CollectableCardRotator>();
        }
    }
}
