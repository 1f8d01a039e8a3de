/*
 * Builds the map screen under a given UI root and keeps it in step with quest, scene and unlock
 * state. Initialize(Transform) stores the root, then creates the map view prefab once, wires its
 * button events and subscribes to quest, teleport and unlock events that rebuild the view.
 * UpdateView gathers the marked quest's teleport and NPC icon, the character icon and per-location
 * completion counts from collectable groups, the saved pedia and location upgrades, and hands them
 * to the view. A teleport click hides the map and plays a video. When the video ends, it loads the
 * chosen scene or enters the main shop.
 */
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Managers;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.SceneManagement;
using DRARITEC.Patrol.System;
using DRARITEC.Patrol.Video;
using NGUI.AtlasGenerator;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.UI.Map
{
    public class MapMediator : IMapMediator, IInitializable
    {
        private MapMainView _mapMainView;
        private Transform _uiRoot;
        private bool _initialized;

        /// <summary>
        /// Taken from the save's game state in Initialize; its Contains(name) decides whether a
        /// collectable group counts as found. It stays null until Initialize has run with a root.
        /// </summary>
        private PediaCollection _pedia;


        [Dependency] public ISceneManager SceneManager { get; set; }
        [Dependency] public QuestsModel QuestsModel { get; set; }
        [Dependency] public InteractiveObjectsDB InteractiveObjectsDB { get; set; }
        [Dependency] public PlayerModel PlayerModel { get; set; }
        [Dependency] public ShopsManager ShopsManager { get; set; }
        [Dependency] public PrefabsProvider PrefabsProvider { get; set; }
        [Dependency] public UIAssociation UiAssociation { get; set; }
        [Dependency] public ISaveController SaveController { get; set; }
        [Dependency] public CollectableGroupsDB CollectableGroupsDB { protected get; set; }
        [Dependency] public LocationUpgradesModel LocationUpgradesModel { get; set; }
        [Dependency] public UnlocksDB UnlocksDb { get; set; }
        [Dependency] public UnlocksModel UnlocksModel { get; set; }
        [Dependency] public AtlasList AtlasList { get; set; }
        [Dependency] public VideoCamera VideoCamera { get; set; }

        /// <summary>
        /// Stores the root and builds the view; Initialize() does nothing while this root is null.
        /// </summary>
        public void Initialize(Transform uiRoot)
        {
            _uiRoot = uiRoot;
            Initialize();
        }

        /// <summary>
        /// Needs Initialize to have run with a root, since the view and the pedia are set there;
        /// the collectable location and sprite are passed straight through to MapMainView.
        /// </summary>
        public void SetView(Teleport collectableLocation, string collectableSprite)
        {
            UpdateView(collectableLocation, collectableSprite);
        }

        private void UpdateView(Teleport collectableLocation, string collectableSprite)
        {
            var quest = QuestsModel.GetMarkedQuest();
            var currentScene = SceneManager.CurrentScene;
            // With no marked quest the view gets Teleport.EMPTY here and, further down, an empty
            // NPC icon name.
            var questTeleport = QuestScenarios.Actions.Teleport.EMPTY;
            if (quest != null)
                questTeleport = InteractiveObjectsDB.GetTeleportByInteractiveID(quest.InteractiveObjectID);

            // Counts distinct OpenLocation values, not groups: familiar groups opening at A, A and
            // B add 2. Plant groups and the UnlockIds of upgrade states are then added the same
            // way to form the maximum passed to the view.
            var maxFamiliars = CollectableGroupsDB.CollectibleGroups
                .Where(x => x.GroupType == CollectibleGroup.CollectibleGroupType.Familiars).GroupBy(x => x.OpenLocation)
                .Sum(x => 1);

            maxFamiliars +=
                CollectableGroupsDB.CollectibleGroups.Where(x => x.GroupType == CollectibleGroup.CollectibleGroupType.Plants)
                    .GroupBy(x => x.OpenLocation)
                    .Sum(x => 1);
			
			maxFamiliars += LocationUpgradesModel.GetLocationUpgradeStates().GroupBy(x => x.UnlockId)
									.Sum(x => 1);

            var collectedFamiliars = new Dictionary<UnlockID, int>();

            // Only these three locations get an entry in collectedFamiliars; ShowLocationInfo uses
            // the same list to filter upgrades.
            UnlockID[] locations = new[]
                                       {
                                           UnlockID.UL_City, UnlockID.UL_Forest,
                                           UnlockID.UL_City_ParkGate
                                       };

            foreach (var location in locations)
            {
                int totalCompletedCount = 0;

                // Unlocks belonging to this location; the query is lazy, so each Contains call and
                // the loop below evaluate it again against UnlocksDb.
                IEnumerable<UnlockID> unlocks =
                    UnlocksDb.LocationUnlocks.Where(x => x.LocationId == location).Select(x => x.ID);

                var familiarGroups = CollectableGroupsDB.CollectibleGroups.Where(x => x.GroupType == CollectibleGroup.CollectibleGroupType.Familiars)
                    .Where(x => unlocks.Contains(x.OpenLocation));
                var plantGroups = CollectableGroupsDB.CollectibleGroups.Where(x => x.GroupType == CollectibleGroup.CollectibleGroupType.Plants)
                    .Where(x => unlocks.Contains(x.OpenLocation));

                // Each unlock adds one point per category that is non-empty and fully done: all
                // its familiar groups in the pedia, all its plant groups in the pedia, all its
                // upgrades Complete. An unlock with every familiar found, one plant missing and no
                // upgrades adds 1; empty categories add nothing.
                foreach (var unlockId in unlocks)
                {
					var upgrades = UnlocksDb.LocationUpgrades.Where(x => x.LocationID == unlockId).Select(x => LocationUpgradesModel.GetLocationUpgradeState(x.ID) == LocationUpgradeState.Complete).ToList();

					// familiarGroups is already filtered to unlocks of this location, so this
					// keeps only groups whose OpenLocation equals unlockId.
					var familiars = familiarGroups.Where(x => x.OpenLocation == unlockId).ToList();
                    var plants = plantGroups.Where(x => x.OpenLocation == unlockId).ToList();
					
					if (familiars.Count > 0)
						totalCompletedCount += familiars.All(x => _pedia.Contains(x.Name)) ? 1 : 0;
					if (plants.Count > 0)
						totalCompletedCount += plants.All(x => _pedia.Contains(x.Name)) ? 1 : 0;
		            if (upgrades.Count > 0)
			            totalCompletedCount += upgrades.All(x => x) ? 1 : 0;
                }

                collectedFamiliars.Add(location, totalCompletedCount);
            }

            var interactiveID = InteractiveObjectID.Empty_Npc_WithoutPicture;
            if (quest != null) interactiveID = quest.InteractiveObjectID;
            var questNpcIconTexture = string.Empty;
            // Quests pointing at a LocationUpgrade or Unlock object show the shared NPC_UnlockNPC
            // icon; other quests show their own NPC's icon.
            if (quest != null)
            {
                var type = InteractiveObjectsDB.GetInteractiveObjectType(quest.InteractiveObjectID);
                if (type == InteractiveObjectType.LocationUpgrade
                    || type == InteractiveObjectType.Unlock)
                {
                    questNpcIconTexture = UiAssociation.GetNpcIconTextureName(InteractiveObjectID.NPC_UnlockNPC);
                }
                else
                {
                    questNpcIconTexture = UiAssociation.GetNpcIconTextureName(interactiveID);
                }
            }

            _mapMainView.UpdateView(currentScene,
                PlayerModel.Character,
                questTeleport,
                UiAssociation.GetCharacterIconTextureName(PlayerModel.Character),
                questNpcIconTexture,
                maxFamiliars,
                collectedFamiliars,
                collectableLocation,
                collectableSprite);
        }

        /// <summary>
        /// The target is kept in fields because the VideoFinished callback takes no arguments; the
        /// map is hidden before the video starts.
        /// </summary>
        private void StartTeleportAnimation(Teleport tp, string spawn)
        {
            _teleportTo = tp;
            _spawnTo = spawn;

            SetActive(false);
            VideoCamera.VideoFinished += Teleport;
            VideoCamera.PlayVideoByName("Teleport.mp4", false);
        }

        private Teleport _teleportTo;
        private string _spawnTo;

        private void Teleport()
        {
            // Unsubscribing first means each finished video triggers one teleport, while
            // StartTeleportAnimation subscribes again on every click.
            VideoCamera.VideoFinished -= Teleport;
            // The MainShopTeleport spawn point in the city opens the Main shop through
            // ShopsManager instead of loading a scene.
            if (_teleportTo == QuestScenarios.Actions.Teleport.TELEPORT_CITY && _spawnTo == "MainShopTeleport")
            {
                ShopsManager.EnterShop(ShopID.Main, true);
            }
            else
            {
                SceneManager.LoadScene(_teleportTo, _spawnTo);
            }
        }

        public void SetActive(bool val)
        {
            _mapMainView.SetActive(val);
        }

        public void Initialize()
        {
            // The _initialized flag keeps a second call from creating another view and doubling
            // every event subscription.
            if (_uiRoot != null && !_initialized)
            {
                _pedia = SaveController.GameState.Pedia;

                var mapMainView = NGUITools.AddChild(_uiRoot.gameObject, PrefabsProvider.MapView.Value);
                _mapMainView = mapMainView.GetComponent<MapMainView>();
                _mapMainView.OnTeleportButtonClick += StartTeleportAnimation;
                _mapMainView.OnExitButton += () =>
                {
                    SetActive(false);
                };
                _mapMainView.OnTeleportButton += ShowLocationInfo;

                QuestsModel.QuestModelChanged += UpdateViewHandler;
                // These handlers ignore the event argument and refresh with no collectable
                // location or sprite.
                QuestsModel.MarkedQuestChanged += x => UpdateViewHandler();
                SceneManager.OnTeleportComplete += x => UpdateViewHandler();

                _mapMainView.Initialize(AtlasList);
                _initialized = true;
                // The view starts hidden; SetActive(true) from outside shows it.
                _mapMainView.SetActive(false);

                UnlocksModel.UnlockComplete += UpdateTeleportButtonsVisibility;
                // Sets the initial button state; the handler reads visibility from UnlocksModel
                // rather than from the id it is given.
                UpdateTeleportButtonsVisibility(UnlockID.UL_Attic);
            }
        }

        private void UpdateTeleportButtonsVisibility(UnlockID unlockId)
        {
            _mapMainView.UpdateTeleportButtonsVisibility(UnlocksModel);
        }

        /// <summary>
        /// Refresh used by quest and teleport events; it passes Teleport.EMPTY and an empty sprite
        /// name.
        /// </summary>
        private void UpdateViewHandler()
        {
            UpdateView(QuestScenarios.Actions.Teleport.EMPTY, string.Empty);
        }

        /// <summary>
        /// Here unlockId is used as a location id: its definition supplies the title, and the
        /// unlocks whose LocationId equals it become the rows of the info panel. An id with no
        /// definition is logged as an error and nothing is shown.
        /// </summary>
        public void ShowLocationInfo(UnlockID unlockId)
        {
            UnlockID[] locations = new []
            {
                UnlockID.UL_City, UnlockID.UL_Forest,
                UnlockID.UL_City_ParkGate
            };

            LocationUnlockDefinition unlockDef = UnlocksDb.LocationUnlocks.FirstOrDefault(x => x.ID == unlockId);

            if (unlockDef == null)
            {
                Debug.LogError("UnlockID " + unlockId + " not found");
                return;
            }

            string locationName = unlockDef.Name;

            IEnumerable<UnlockID> unlocks =
            UnlocksDb.LocationUnlocks.Where(x => x.LocationId == unlockId).Select(x => x.ID);

            // Takes groups of every type, familiars and plants alike, that open at any of those
            // unlocks.
            var locationFamilars =
                CollectableGroupsDB.CollectibleGroups.Where(x => unlocks.Any(y => x.OpenLocation == y)).ToList();

            // An upgrade is kept only if its LocationID is one of the unlocks and its
            // LocationSceneID is one of the three map locations.
            var locationUpgrades =
                UnlocksDb.LocationUpgrades.Where(x => 
                            unlocks.Any(delegate(UnlockID y){ return y == x.LocationID && locations.Any(z => z == x.LocationSceneID);})).ToList();

			List<UnlockInfo> unlockInfos = new List<UnlockInfo>();

            foreach (var unlock in unlocks)
            {
				// Each row maps a group to whether its name is in the pedia and an upgrade to
				// whether its state is Complete. The name lookup always finds a definition because
				// unlock was taken from LocationUnlocks.
				unlockInfos.Add(new UnlockInfo
				{
					UnlockName = UnlocksDb.LocationUnlocks.FirstOrDefault(x => x.ID == unlock).Name,
					IsEnabled = UnlocksModel.GetUnlockState(unlock) == UnlockState.Complete ? true : false,
					UnlockObjects =
						locationFamilars
							.Where(x => x.OpenLocation == unlock)
							.ToDictionary(x => x, x => _pedia.Contains(x.Name)),
					Upgrades =
						locationUpgrades
							.Where(x => x.LocationID == unlock)
							.ToDictionary(x => x, x => LocationUpgradesModel.GetLocationUpgradeState(x.ID) == LocationUpgradeState.Complete)
				});
            }

			_mapMainView.ShowLocationInfo(locationName, unlockInfos.ToArray(), AtlasList);
        }
    }
}
