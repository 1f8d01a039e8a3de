/*
 * Mediator that creates the collectible info panel under a UI root from a prefab, opens it for a
 * named collectible group, and handles the panel's map and close buttons. Initialize must run
 * before ShowCollectableInfo or Hide, since both use the created view. Show does nothing, so the
 * panel becomes visible only through ShowCollectableInfo. The last group shown is kept so the map
 * button can open the map on that group's area.
 */
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Items;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.System;
using DRARITEC.Patrol.UI.Map;
using NGUI.AtlasGenerator;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class CollectableInfoMediator: IGuiPanel
    {
        [Dependency] public PrefabsProvider PrefabsProvider { private get; set; }
        [Dependency] public CollectableGroupsDB CollectableGroupsDB { private get; set; }
        [Dependency] public AtlasList AtlasList { private get; set; }
        [Dependency] public CollectionsModel CollectionsModel { private get; set; }
        [Dependency] public UnlocksModel UnlocksModel { private get; set; }
        [Dependency] public ToolsModel ToolsModel { private get; set; }
        [Dependency] public UnlocksDB UnlocksDB { private get; set; }
        [Dependency] public ItemDB ItemDB { private get; set; }
        [Dependency] public MapMediator MapMediator { private get; set; }
        [Dependency] public EncyclopediaMediator EncyclopediaMediator { private get; set; }
        [Dependency] public GuiControlsManager GuiControlsManager { get; set; }
        
        public GuiPanelID GuiPanelId => GuiPanelID.CollectableInfo;

        private CollectableInfoMainView _mainView;
        /// <summary>
        /// Stays null until a group has been shown, so map clicks before then do nothing.
        /// </summary>
        private CollectibleGroup _activeCG;
        
        public void Show()
        {
        }

        public void Hide()
        {
            _mainView.gameObject.SetActive(false);
        }
        
        /// <summary>
        /// The close button is wired straight to Hide, and the view gets its data sources here
        /// before any group is shown.
        /// </summary>
        public void Initialize(Transform uiRoot)
        {
            _mainView = NGUITools.AddChild(uiRoot.gameObject, PrefabsProvider.CollectableInfoPanel.Value)
                .GetComponent<CollectableInfoMainView>();
            _mainView.gameObject.name = PrefabsProvider.CollectableInfoPanel.Value.name;
            _mainView.MapButtonClicked += OnMapButtonClicked;
            _mainView.CloseButtonClicked += Hide;
            _mainView.Initialize(AtlasList, CollectionsModel, UnlocksModel, ToolsModel, UnlocksDB, ItemDB, GuiControlsManager);
        }

        /// <summary>
        /// An unknown name leaves the panel's visibility and the remembered group unchanged.
        /// </summary>
        public void ShowCollectableInfo(string itemName)
        {
            CollectibleGroup cg = CollectableGroupsDB.GetByID(itemName);
            if (cg != null) {
                _activeCG = cg;
                _mainView.gameObject.SetActive(true);
                _mainView.SetCollectableData(cg);
            }
        }

        /// <summary>
        /// The map view is picked from the first matching flag in the order city, park gate,
        /// forest, so a group with both city and forest bits opens on the city; with no match,
        /// Teleport.EMPTY is used. The encyclopedia and this panel are hidden before the map is
        /// activated.
        /// </summary>
        private void OnMapButtonClicked()
        {
            if (_activeCG != null)
            {
                Teleport teleportView = Teleport.EMPTY; 
                if ((_activeCG.UnlockID & UnlockID.UL_City) != 0) {
                    teleportView = Teleport.TELEPORT_CITY;
                } else if ((_activeCG.UnlockID & UnlockID.UL_City_ParkGate) != 0) {
                    teleportView = Teleport.TELEPORT_PARK;
                } else if ((_activeCG.UnlockID & UnlockID.UL_Forest) != 0) {
                    teleportView = Teleport.TELEPORT_FOREST;
                }

                MapMediator.SetView(teleportView, _activeCG.GroupSprite);
                
                EncyclopediaMediator.Hide();
                Hide();
                MapMediator.SetActive(true);
            }
        }
    }
}
