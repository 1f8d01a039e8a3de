/*
 * Top-level collectible info panel that raises its map and close button clicks as events and
 * passes a collectible group's data to the carousel and to the info sub-view. Initialize sets up
 * the carousel, subscribes to GUI control state changes and applies the current map button state
 * at once, so the button starts out correctly hidden or shown. Button handlers are added in Start
 * and cleared in OnDestroy.
 */
using System;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Items;
using NGUI.AtlasGenerator;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class CollectableInfoMainView: MonoBehaviour
    {
        /// <summary>
        /// Both events start with an empty handler, so raising them with no subscribers does not
        /// throw.
        /// </summary>
        public event Action MapButtonClicked = () => { };
        public event Action CloseButtonClicked = () => { };

        [SerializeField] private UIButton _mapButton;
        [SerializeField] private UIButton _closeButton;

        [SerializeField] private CollectableInfoCarouselView _collectableInfoCarouselView; 
        [SerializeField] private CollectableInfoView _collectableInfoView;
        
        public void Initialize(AtlasList atlasList, CollectionsModel collectionsModel, UnlocksModel unlocksModel, ToolsModel toolsModel, UnlocksDB unlocksDB, ItemDB itemDB, GuiControlsManager guiControlsManager)
        {
            _collectableInfoCarouselView.Initialize(atlasList, collectionsModel, unlocksModel, toolsModel, unlocksDB,
                itemDB);

            guiControlsManager.StateUpdated += OnGuiStateUpdate;
            OnGuiStateUpdate(GuiControlID.MapButton, guiControlsManager.GetGuiControlState(GuiControlID.MapButton));
        }

        public void SetCollectableData(CollectibleGroup cg)
        {
            _collectableInfoCarouselView.SetCollectableInfoCarouselView(cg);
            _collectableInfoView.SetCollectableInfoView(cg.LocalizationNameKey, cg.LightCycle, cg.Weather, cg.Location, cg.UnlockID);
        }

        private void Start()
        {
            _mapButton.onClick.Add(new EventDelegate(() => { MapButtonClicked(); }));
            _closeButton.onClick.Add(new EventDelegate(() => { CloseButtonClicked(); }));
        }

        private void OnDestroy()
        {
            _mapButton.onClick.Clear();
            _closeButton.onClick.Clear();
        }

        /// <summary>
        /// Only the map button control is handled; state changes for other controls are ignored.
        /// </summary>
        private void OnGuiStateUpdate(GuiControlID controlId, bool val)
        {
            if (controlId == GuiControlID.MapButton)
            {
                _mapButton.gameObject.SetActive(val);
            }
        }
    }
}
