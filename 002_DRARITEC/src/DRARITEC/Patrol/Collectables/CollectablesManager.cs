/*
 * Keeps a pool of familiar and plant spawn points and fills a share of them with spawned
 * collectibles. Spawned collectibles are removed when they expire, when they stop suiting the
 * current light cycle or weather, or when they are collected. Register adds an empty slot and
 * triggers a refill; SpawnRequiredCollectiblesQuantity works out how many slots of each type
 * should be occupied, and the per-type spawners pick a random free, unblocked point and a weighted
 * random group. A click checks tool level and charges, records the active point and opens the
 * photo or cut-plant UI. The matching completion event collects the item, clears and temporarily
 * blocks the point, then refills. OnInjected must run before anything else, since it creates the
 * collections every other method uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Generic.Extensions;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Managers;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Interactivity.Character;
using DRARITEC.Patrol.Magic;
using DRARITEC.Patrol.Nature;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.SceneManagement;
using DRARITEC.Patrol.System;
using DRARITEC.Patrol.TimeManagement;
using DRARITEC.Patrol.UI;
using DRARITEC.Patrol.UI.MiniGames;
using DRARITEC.Patrol.Warning;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.Collectables
{
	public class CollectablesManager : IDependent
	{
		[Dependency]
		public PrefabsProvider PrefabsProvider { private get; set; }

		[Dependency]
		public CollectableGroupsDB CollectableGroupsDB { private get; set; }

		[Dependency]
		public ProjectSettingsDB ProjectSettingsDB { private get; set; }

		[Dependency]
		public CharacterControl CharacterControl { private get; set; }

		[Dependency]
		public UnlocksModel UnlocksModel { private get; set; }

		[Dependency]
		public NatureController NatureController { private get; set; }

		[Dependency]
		public ToolsModel ToolsModel { private get; set; }

		[Dependency]
		public ISceneManager SceneManager { private get; set; }

		[Dependency]
		public AllertHelper AllertHelper { private get; set; }

		[Dependency]
		public IPlayerItemsModel PlayerItemsModel { private get; set; }

		[Dependency]
		public PhotoMediator PhotoMediator { private get; set; }

		[Dependency]
		public IRuntimeTimer RuntimeTimer { private get; set; }

		[Dependency]
		public ActiveSpellManager ActiveSpellManager { private get; set; }

		[Dependency]
		public CutPlantMediator CutPlantMediator { private get; set; }

		[Dependency]
		public Camera Camera { private get; set; }

		[Dependency]
		public QuestsModel QuestsModel { private get; set; }

		[Dependency]
		public ShopsManager ShopsManager { get; set; }

		/// <summary>
		/// Maps each registered point to the collectible spawned on it, or to null while the point
		/// is empty; a null value means a free slot throughout this class.
		/// </summary>
		private Dictionary<CollectableSpawnPoint, CollectibleBehaviour> _collectableSpawnPoints;
		/// <summary>
		/// Points recently collected from; they are skipped when choosing where to spawn until the
		/// timer set in BlockSpawnPointTemporary removes them.
		/// </summary>
		private HashSet<CollectableSpawnPoint> _blockedSpawnPoints;
		/// <summary>
		/// Point whose collectible is being photographed or cut; the completion handlers act on it,
		/// and OnNatureChanged leaves it in place.
		/// </summary>
		private CollectableSpawnPoint _activeSpawnPoint;
		/// <summary>
		/// Cached seeker-magic state, kept current by OnFamiliarSeekerMagicStateChanged and read by
		/// CalculateSpawnMod.
		/// </summary>
		private bool _seekerMagicIsEnabled;

		public void OnInjected()
		{
			_collectableSpawnPoints = new Dictionary<CollectableSpawnPoint, CollectibleBehaviour>();
			_blockedSpawnPoints = new HashSet<CollectableSpawnPoint>();

			// Seeded from the current state, so a seeker effect that is already active before
			// injection still boosts spawn weights.
			SceneManager.OnTeleportStarted += OnTeleportStarted;
			ToolsModel.OnToolsChange += OnToolChanged;
			NatureController.OnLightCycleChanged += OnNatureChanged;
			NatureController.OnWeatherChanged += OnNatureChanged;
			PhotoMediator.FamiliarPhotoComplete += OnFamiliarPhotoComplete;
			ActiveSpellManager.OnFamiliarMagicEffect += OnFamiliarSeekerMagicStateChanged;
			CharacterControl.CutPlantProgressComplete += OnCutPlantProgressComplete;

			_seekerMagicIsEnabled = ActiveSpellManager.IsActiveFamiliarEffect;
		}

		public void Register(CollectableSpawnPoint spawnPoint)
		{
			// A duplicate registration is ignored, so an occupied slot is not reset to null and no
			// extra refill runs.
			if (!_collectableSpawnPoints.ContainsKey(spawnPoint))
			{
				_collectableSpawnPoints.Add(spawnPoint, null);
				SpawnRequiredCollectiblesQuantity();
			}
		}

		public void Unregister(CollectableSpawnPoint spawnPoint)
		{
			if (_activeSpawnPoint == spawnPoint)
			{
				_activeSpawnPoint = null;
			}

			if (_collectableSpawnPoints.ContainsKey(spawnPoint))
			{
				_collectableSpawnPoints.Remove(spawnPoint);
			}
		}

		private void OnTeleportStarted(Teleport teleport)
		{
			// Only occupied points have handlers to detach and children to destroy. Afterwards all
			// points, blocks and the active point are forgotten, so spawning resumes only for
			// points registered again.
			foreach (KeyValuePair<CollectableSpawnPoint, CollectibleBehaviour> kvp in _collectableSpawnPoints.Where(x => x.Value != null))
			{
				kvp.Value.CollectableClicked -= OnCollectableClick;
				kvp.Value.CollectibleLifetimeEnded -= OnCollectableLifetimeEnded;

				NGUITools.DestroyChildren(kvp.Key.transform);
			}

			_collectableSpawnPoints.Clear();
			_blockedSpawnPoints.Clear();
			_activeSpawnPoint = null;
		}

		private void OnToolChanged()
		{
			// A tool upgrade can lift the level gate at the top of SpawnFamiliarIfCan or
			// SpawnPlantIfCan.
			SpawnRequiredCollectiblesQuantity();
		}

		private void OnNatureChanged()
		{
			// The keys are copied into a list first because ClearCollectableSpawnPoint writes into
			// the dictionary, which would invalidate a live enumeration. The active point is
			// excluded so a photo or cut in progress is not destroyed.
			List<CollectableSpawnPoint> spawnPoints = new List<CollectableSpawnPoint>(_collectableSpawnPoints.Where(x => x.Value != null && !NatureController.ValidNature(x.Value.CollectibleGroup.LightCycle, x.Value.CollectibleGroup.Weather) && x.Key != _activeSpawnPoint).Select(x => x.Key));

			foreach (CollectableSpawnPoint sp in spawnPoints)
			{
				ClearCollectableSpawnPoint(sp);
			}

			SpawnRequiredCollectiblesQuantity();
		}

		private void OnCollectableLifetimeEnded(CollectibleBehaviour collectibleBehaviour)
		{
			// The ContainsValue check guards First, which would throw if this collectible's slot
			// had already been cleared.
			if (_collectableSpawnPoints.ContainsValue(collectibleBehaviour))
			{
				ClearCollectableSpawnPoint(_collectableSpawnPoints.First(x => x.Value == collectibleBehaviour).Key);
			}

			SpawnRequiredCollectiblesQuantity();
		}

		private void OnCollectableClick(CollectibleBehaviour collectibleBehaviour, CollectibleGroup collectibleGroup)
		{
			// Each branch checks tool level before charges. A failure shows the shop prompt and
			// leaves the active point unchanged; other group types do nothing.
			switch (collectibleGroup.GroupType)
			{
				case CollectibleGroup.CollectibleGroupType.Familiars:
					if (ToolsModel.CameraLevel < collectibleGroup.Level)
					{
						AllertHelper.TeleportToShop(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_LOWTOOLLEVEL"), () => ShopsManager.EnterShop(ShopID.Main, true));
						break;
					}

					if (PlayerItemsModel.GetCameraChargesCount < 1)
					{
						AllertHelper.TeleportToShop(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_LOWCHARGES"), () => ShopsManager.EnterShop(ShopID.Main, true));
						break;
					}

					// FirstOrDefault yields a pair with a null key if the behaviour is not in the
					// dictionary.
					_activeSpawnPoint = _collectableSpawnPoints.FirstOrDefault(x => x.Value == collectibleBehaviour).Key;
					PhotoMediator.CollectName = collectibleGroup.Name;
					PhotoMediator.Show();

					break;

				case CollectibleGroup.CollectibleGroupType.Plants:

					if (ToolsModel.SickleLevel < collectibleGroup.Level)
					{
						AllertHelper.TeleportToShop(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_LOWTOOLLEVEL"), () => ShopsManager.EnterShop(ShopID.Main, true));
						break;
					}

					if (PlayerItemsModel.GetSickleChargesCount < 1)
					{
						AllertHelper.TeleportToShop(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_LOWCHARGES"), () => ShopsManager.EnterShop(ShopID.Main, true));
						break;
					}

					_activeSpawnPoint = _collectableSpawnPoints.FirstOrDefault(x => x.Value == collectibleBehaviour).Key;
					// Icons are hidden for the duration of the cut, before the cut-plant UI and
					// the progress display open.
					collectibleBehaviour.HideIcons();
					CutPlantMediator.CollectName = _collectableSpawnPoints[_activeSpawnPoint].CollectibleGroup.Name;
					CutPlantMediator.Show();
					CharacterControl.ShowCutPlantProgress();

					break;
			}
		}

		private void OnFamiliarPhotoComplete(string collectibleGroupName, int stars)
		{
			// The event can arrive after a teleport, an unregister or a lifetime end has emptied
			// the slot; in that case nothing is collected.
			if (_activeSpawnPoint != null && _collectableSpawnPoints.ContainsKey(_activeSpawnPoint) && _collectableSpawnPoints[_activeSpawnPoint] != null)
			{
				CharacterControl.CollectFamiliar(collectibleGroupName, stars);
				
				ClearCollectableSpawnPoint(_activeSpawnPoint);
				// The point is cleared, then blocked, then the refill runs, so the point just
				// emptied cannot be picked again by this refill.
				BlockSpawnPointTemporary(_activeSpawnPoint);
				SpawnRequiredCollectiblesQuantity();

				_activeSpawnPoint = null;
			}
		}

		private void OnCutPlantProgressComplete()
		{
			if (_activeSpawnPoint != null && _collectableSpawnPoints.ContainsKey(_activeSpawnPoint) && _collectableSpawnPoints[_activeSpawnPoint] != null)
			{
				string groupName = _collectableSpawnPoints[_activeSpawnPoint].CollectibleGroup.Name;
				bool isRare = ((PlantBehaviour) _collectableSpawnPoints[_activeSpawnPoint]).IsRare;
				// A rare plant yields 4 plants and a normal one yields 1.
				int plantsAmount = !isRare ? 1 : 4;

				CharacterControl.CollectPlant(groupName, plantsAmount);

				ClearCollectableSpawnPoint(_activeSpawnPoint);
				BlockSpawnPointTemporary(_activeSpawnPoint);
				SpawnRequiredCollectiblesQuantity();

				_activeSpawnPoint = null;
			}
		}

		/// <summary>
		/// Every caller passes a point whose value is non-null; the value is dereferenced here to
		/// detach its handlers before the slot is nulled and its children destroyed.
		/// </summary>
		private void ClearCollectableSpawnPoint(CollectableSpawnPoint spawnPoint)
		{
			if (_collectableSpawnPoints.ContainsKey(spawnPoint))
			{
				_collectableSpawnPoints[spawnPoint].CollectableClicked -= OnCollectableClick;
				_collectableSpawnPoints[spawnPoint].CollectibleLifetimeEnded -= OnCollectableLifetimeEnded;
				_collectableSpawnPoints[spawnPoint] = null;

				NGUITools.DestroyChildren(spawnPoint.transform);
			}
		}

		private void BlockSpawnPointTemporary(CollectableSpawnPoint spawnPoint)
		{
			_blockedSpawnPoints.Add(spawnPoint);
			// Removal is a plain set removal, so a stale unblock does no harm. If a point is
			// blocked again while still blocked, the first timer to fire unblocks it.
			RuntimeTimer.Invoke(() =>
			{
				UnblockSpawnPoint(spawnPoint);
			}, ProjectSettingsDB.CollectableSpawnPointBlockDuration);
		}

		private void UnblockSpawnPoint(CollectableSpawnPoint spawnPoint)
		{
			_blockedSpawnPoints.Remove(spawnPoint);
		}

		private void SpawnRequiredCollectiblesQuantity()
		{
			// Example: with 7 familiar points and ActiveSpawnPoints at 0.5, ceil(3.5) gives 4
			// required; with 1 occupied, 3 spawn attempts are made. A negative shortfall is
			// clamped to 0. Each attempt may still spawn nothing.
			int requiredFamiliarsAmount = Mathf.CeilToInt(_collectableSpawnPoints.Where(x => x.Key.CollectableType == CollectableType.Familiar).Count() * ProjectSettingsDB.ActiveSpawnPoints);
			int familiarsToSpawnAmount = requiredFamiliarsAmount - _collectableSpawnPoints.Where(x => x.Key.CollectableType == CollectableType.Familiar && x.Value != null).Count();
			familiarsToSpawnAmount = familiarsToSpawnAmount < 0 ? 0 : familiarsToSpawnAmount;
			
			for (int i = 0; i < familiarsToSpawnAmount; i++)
			{
				SpawnFamiliarIfCan();
			}

			int requiredPlantsAmount = Mathf.CeilToInt(_collectableSpawnPoints.Where(x => x.Key.CollectableType == CollectableType.Plant).Count() * ProjectSettingsDB.ActiveSpawnPoints);
			int plantsToSpwanAmount = requiredPlantsAmount - _collectableSpawnPoints.Where(x => x.Key.CollectableType == CollectableType.Plant && x.Value != null).Count();
			plantsToSpwanAmount = plantsToSpwanAmount < 0 ? 0 : plantsToSpwanAmount;

			for (int i = 0; i < plantsToSpwanAmount; i++)
			{
				SpawnPlantIfCan();
			}
		}

		private void SpawnFamiliarIfCan()
		{
			// A camera level below 1 stops all familiar spawning.
			if (ToolsModel.CameraLevel < 1)
			{
				return;
			}

			CollectableSpawnPoint spawnPoint =_collectableSpawnPoints.Where(sp => sp.Key.CollectableType == CollectableType.Familiar && sp.Value == null && !_blockedSpawnPoints.Contains(sp.Key)).RandomElement().Key;

			// A null key means no free, unblocked familiar point was picked, and the attempt ends.
			if (spawnPoint == null)
			{
				return;
			}

			CollectibleGroup collectibleGroup = GetSuitableCollectibleGroup(spawnPoint);

			if (collectibleGroup == null)
			{
				return;
			}

			GameObject instantiatedFamiliar = UnityEngine.Object.Instantiate(PrefabsProvider.FamiliarPrefab.Value, spawnPoint.transform, false) as GameObject;
			if (instantiatedFamiliar == null)
			{
				return;
			}

			FamiliarBehaviour instantiatedFamiliarBehaviour = instantiatedFamiliar.GetComponent<FamiliarBehaviour>();
			// The slot is filled and the handlers are attached before Initialize runs.
			_collectableSpawnPoints[spawnPoint] = instantiatedFamiliarBehaviour;

			instantiatedFamiliarBehaviour.CollectableClicked += OnCollectableClick;
			instantiatedFamiliarBehaviour.CollectibleLifetimeEnded += OnCollectableLifetimeEnded;
			instantiatedFamiliarBehaviour.Initialize(collectibleGroup, Camera, ProjectSettingsDB, CharacterControl);
		}

		private void SpawnPlantIfCan()
		{
			// A sickle level below 1 stops all plant spawning.
			if (ToolsModel.SickleLevel < 1)
			{
				return;
			}

			CollectableSpawnPoint spawnPoint = _collectableSpawnPoints.Where(sp => sp.Key.CollectableType == CollectableType.Plant && sp.Value == null && !_blockedSpawnPoints.Contains(sp.Key)).RandomElement().Key;

			if (spawnPoint == null)
			{
				return;
			}

			CollectibleGroup collectibleGroup = GetSuitableCollectibleGroup(spawnPoint);

			if (collectibleGroup == null)
			{
				return;
			}

			GameObject instantiatedPlant = UnityEngine.Object.Instantiate(PrefabsProvider.PlantPrefab.Value, spawnPoint.transform, false) as GameObject;
			if (instantiatedPlant == null)
			{
				return;
			}

			PlantBehaviour instantiatedPlantBehaviour = instantiatedPlant.GetComponent<PlantBehaviour>();
			_collectableSpawnPoints[spawnPoint] = instantiatedPlantBehaviour;

			instantiatedPlantBehaviour.CollectableClicked += OnCollectableClick;
			instantiatedPlantBehaviour.CollectibleLifetimeEnded += OnCollectableLifetimeEnded;
			instantiatedPlantBehaviour.Initialize(collectibleGroup, Camera, ProjectSettingsDB, CharacterControl);

			// Rarity is rolled after initialization. Example: a chance of 0.1 makes roughly one
			// plant in ten rare, and a chance of 1 makes every plant rare.
			instantiatedPlantBehaviour.IsRare = UnityEngine.Random.Range(0f, 1f) <= ProjectSettingsDB.RarePlantSpawnChance;
		}

		/// <summary>
		/// A group qualifies when its location bits overlap the point's, its unlock bits overlap
		/// the point's, its light cycle and weather are valid now, and the player has every one of
		/// its unlock bits. Example: UnlockID 0110 with unlock state 0100 gives 0100, not 0110, so
		/// the group is excluded. Weighted selection then uses Weight times CalculateSpawnMod; an
		/// unknown type returns null.
		/// </summary>
		private CollectibleGroup GetSuitableCollectibleGroup(CollectableSpawnPoint sp)
		{
			switch (sp.CollectableType)
			{
				case CollectableType.Familiar:

					CollectibleGroup[] suitableFamiliarsGroups = CollectableGroupsDB.Familiars.Where(x =>
						(x.Location & sp.Location) != 0 &&
						(x.UnlockID & sp.UnlockID) != 0 &&
						NatureController.ValidNature(x.LightCycle, x.Weather) &&
						(x.UnlockID & UnlocksModel.GetUnlockState()) == x.UnlockID
					).ToArray();

					return suitableFamiliarsGroups.RandomElement(x => x.Weight * CalculateSpawnMod(x.Name));

				case CollectableType.Plant:

					CollectibleGroup[] suitablePlantGroups = CollectableGroupsDB.Plants.Where(x =>
						(x.Location & sp.Location) != 0 &&
						(x.UnlockID & sp.UnlockID) != 0 &&
						NatureController.ValidNature(x.LightCycle, x.Weather) &&
						(x.UnlockID & UnlocksModel.GetUnlockState()) == x.UnlockID
					).ToArray();

					return suitablePlantGroups.RandomElement(x => x.Weight * CalculateSpawnMod(x.Name));

				default:
					return null;
			}
		}

		/// <summary>
		/// The modifiers multiply. Example: with QuestRequirementSpawnChanceMod at 3, a group some
		/// quest needs gets weight ×3, and ×300 if seeker magic is on and a marked quest still
		/// needs it uncollected.
		/// </summary>
		private int CalculateSpawnMod(string collectibleGroupName)
		{
			int result = 1;

			if (QuestsModel.CheckIfAnyQuestsRequires(collectibleGroupName))
			{
				result *= ProjectSettingsDB.QuestRequirementSpawnChanceMod;
			}

			if (_seekerMagicIsEnabled && QuestsModel.CheckIfMarkedQuestsRequiresAndNotCollected(collectibleGroupName))
			{
				result *= 100;
			}

			return result;
		}

		private void OnFamiliarSeekerMagicStateChanged(bool isEnabled)
		{
			_seekerMagicIsEnabled = isEnabled;

			// Enabling the effect with a marked collect quest clears every occupied point, the
			// active one included, and refills, so the boosted weights apply at once. Disabling
			// only affects later spawns.
			if (_seekerMagicIsEnabled)
			{
				IQuest markedQuest = QuestsModel.Quests.Where(x => x.Mark && x.QuestType == QuestType.Collect).FirstOrDefault();

				if (markedQuest != null && markedQuest.QuestType == QuestType.Collect && _seekerMagicIsEnabled)
				{
					List<CollectableSpawnPoint> spawnPoints = new List<CollectableSpawnPoint>(_collectableSpawnPoints.Where(x => x.Value != null).Select(x => x.Key));

					foreach (CollectableSpawnPoint sp in spawnPoints)
					{
						ClearCollectableSpawnPoint(sp);
					}

					SpawnRequiredCollectiblesQuantity();
				}
			}
		}
	}
}
