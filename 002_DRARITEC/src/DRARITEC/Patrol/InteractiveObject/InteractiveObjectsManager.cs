/*
 * Keeps per-ID visible, active and marked flags, the objects and teleporters that scenes register,
 * and the click listeners, and decides what a click does. OnInjected builds one controller per
 * object type, takes the flag dictionaries from SaveController.GameState, and fills in a default
 * entry for every enum ID. Scene objects register in Start and then receive flag changes. Their
 * Clicked events go through OnPersonClicked. That method checks the tap distance, then either
 * calls the first listener or plays the type's default behaviour. Unlock-quest tracking drives the
 * marked flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Managers;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Interactivity.Character;

using UnityDI;

using UnityEngine;

namespace DRARITEC.Patrol.InteractiveObject {
    public class InteractiveObjectsManager : IDependent, IInteractiveObjectsManager {
        /// <summary>
        /// One controller per object type; PlayNativeBehaviour picks among them using the type
        /// stored in the DB.
        /// </summary>
        private IInteractiveObjectController _npcController;
        private IInteractiveObjectController _shop2DController;
        private IInteractiveObjectController _unlockController;
        private IInteractiveObjectController _locationUpgradeController;
        private IInteractiveObjectController _shopController;

        /// <summary>
        /// Each of the three flag maps has an entry for every InteractiveObjectID once
        /// UpdateInteractiveObjects has run.
        /// </summary>
        private Dictionary<InteractiveObjectID, bool> _interactiveObjectsIsActive;
        private Dictionary<InteractiveObjectID, bool> _interactiveObjectsIsVisible;
        /// <summary>
        /// Set while an unlock quest tracks the object; CheckIfActive ORs it with the active flag.
        /// </summary>
        private Dictionary<InteractiveObjectID, bool> _interactiveObjectsIsMarked;
        /// <summary>
        /// Handlers per ID in subscription order; a click invokes only the one at index 0.
        /// </summary>
        private Dictionary<InteractiveObjectID, List<Action>> _listeners;
        /// <summary>
        /// Holds every registered IInteractiveObject, whatever its type.
        /// </summary>
        private List<IInteractiveObject> _sceneNpcs;
        /// <summary>
        /// Used only as a fallback position source in GetNpcPositionOrTeleportIfExists.
        /// </summary>
        private List<PlayerTeleporter> _sceneTeleporters;

        /// <summary>
        /// Raised for object and teleporter registration changes alike, and only when the list
        /// actually changes.
        /// </summary>
        public event Action OnRegisteredNpcChanged = () => { };

        [Dependency]
        public ISaveController SaveController { private get; set; }

        [Dependency]
        public CharacterControl CharacterControl { private get; set; }

        [Dependency]
        public Data.Definition.ProjectSettingsDB ProjectSettingsDB { private get; set; }

        [Dependency]
        public Dialogues.DialogueMediator DialogueMediator { private get; set; }

        [Dependency]
        public Data.Definition.NPC.NpcDB NpcDB { private get; set; }

        [Dependency]
        public InteractiveObjectsDB InteractiveObjectsDB { private get; set; }

        [Dependency]
        public UI.IGuiRoot GuiRoot { private get; set; }

        [Dependency]
        public ShopsManager ShopsManager { private get; set; }

        [Dependency]
        public UnlockQuestsMediator UnlockQuestsMediator { private get; set; }

        public void OnInjected() {
            _npcController = new NpcController(NpcDB, DialogueMediator);
            _shop2DController = new Shop2DController(GuiRoot, InteractiveObjectsDB);
            _unlockController = new UnlockController(GuiRoot, InteractiveObjectsDB);
            _locationUpgradeController = new LocationUpgradeController(GuiRoot, InteractiveObjectsDB);
            _shopController = new ShopController(ShopsManager, InteractiveObjectsDB);
            // The flags are read from and written to the dictionaries that GameState hands out.
            _interactiveObjectsIsActive = SaveController.GameState.InteractiveObjectsIsActive;
            _interactiveObjectsIsVisible = SaveController.GameState.InteractiveObjectsIsVisible;
            _interactiveObjectsIsMarked = SaveController.GameState.InteractiveObjectsIsMarked;
            _listeners = new Dictionary<InteractiveObjectID, List<Action>>();
            _sceneNpcs = new List<IInteractiveObject>();
            _sceneTeleporters = new List<PlayerTeleporter>();
            UnlockQuestsMediator.ChangeTrackingState += OnUnlockQuestChangeTrackingState;
            // This must run after the dictionaries are assigned, because it adds the missing keys
            // that later lookups index directly.
            UpdateInteractiveObjects();
        }

        public void OnDispose() {
            UnlockQuestsMediator.ChangeTrackingState -= OnUnlockQuestChangeTrackingState;
        }

        /// <summary>
        /// Makes every known ID visible and sets its active flag to false.
        /// </summary>
        public void DEBUG_ShowAll() {
            for (int i = 0; i < _interactiveObjectsIsVisible.Keys.Count; i++) {
                SetIsVisible(_interactiveObjectsIsVisible.Keys.ElementAt(i), true);
            }

            for (int i = 0; i < _interactiveObjectsIsActive.Keys.Count; i++) {
                SetIsActive(_interactiveObjectsIsActive.Keys.ElementAt(i), false);
            }

            for (int i = 0; i < _interactiveObjectsIsMarked.Keys.Count; i++) {
                SetIsActive(_interactiveObjectsIsMarked.Keys.ElementAt(i), false);
            }
        }

        /// <summary>
        /// A duplicate registration is ignored, so Clicked is subscribed only once per object.
        /// </summary>
        public void RegisterInteractiveObject(IInteractiveObject interactiveObject) {
            if (!_sceneNpcs.Contains(interactiveObject)) {
                _sceneNpcs.Add(interactiveObject);
                interactiveObject.Clicked += OnPersonClicked;
                OnRegisteredNpcChanged();
            }
        }

        public void RegisterTeleport(PlayerTeleporter teleport) {
            if (!_sceneTeleporters.Contains(teleport)) {
                _sceneTeleporters.Add(teleport);
                OnRegisteredNpcChanged();
            }
        }

        public void UnregisterInteractiveObject(IInteractiveObject interactiveObject) {
            if (_sceneNpcs.Contains(interactiveObject)) {
                _sceneNpcs.Remove(interactiveObject);
                interactiveObject.Clicked -= OnPersonClicked;
                OnRegisteredNpcChanged();
            }
        }

        public void UnregisterTeleporter(PlayerTeleporter teleport) {
            if (_sceneTeleporters.Contains(teleport)) {
                _sceneTeleporters.Remove(teleport);
                OnRegisteredNpcChanged();
            }
        }

        /// <summary>
        /// A handler is stored once per ID. Every call still sets the ID active, even when the
        /// handler was already present.
        /// </summary>
        public void SubscribeClickListener(InteractiveObjectID id, Action handler) {
            if (_listeners.ContainsKey(id)) {
                if (!_listeners[id].Contains(handler)) {
                    _listeners[id].Add(handler);
                }
            }
            else {
                _listeners.Add(id, new List<Action>());
                _listeners[id].Add(handler);
            }

            SetIsActive(id, true);
        }

        /// <summary>
        /// The active flag is cleared only when the last handler for the ID is removed. An ID that
        /// was never subscribed is left unchanged.
        /// </summary>
        public void UnsubscribeClickListener(InteractiveObjectID id, Action handler) {
            if (_listeners.ContainsKey(id)) {
                if (_listeners[id].Contains(handler)) {
                    _listeners[id].Remove(handler);
                }

                if (_listeners[id].Count == 0) {
                    SetIsActive(id, false);
                }
            }
        }

        /// <summary>
        /// An ID with no entry is logged and treated as hidden.
        /// </summary>
        public bool CheckIfVisible(InteractiveObjectID id) {
            if (_interactiveObjectsIsVisible.ContainsKey(id)) {
                return _interactiveObjectsIsVisible[id];
            }

            Debug.LogError("Can't find interactive object with ID=" + id);
            return false;
        }

        public void SetIsVisible(InteractiveObjectID id, bool isVisible) {
            if (_interactiveObjectsIsVisible.ContainsKey(id)) {
                _interactiveObjectsIsVisible[id] = isVisible;
                // Several registered scene objects can share one ID, and each of them is updated.
                foreach (IInteractiveObject interactiveObject in _sceneNpcs.Where(x => x.ID == id)) {
                    interactiveObject.SetIsVisible(isVisible);
                }
            }
            else {
                Debug.LogError("Can't find interactive object with ID=" + id);
            }
        }

        /// <summary>
        /// The ID counts as active if either flag is set. For example, active false with marked
        /// true gives true, so a quest-tracked object shows its mark.
        /// </summary>
        public bool CheckIfActive(InteractiveObjectID id) {
            if (_interactiveObjectsIsActive.ContainsKey(id) && _interactiveObjectsIsMarked.ContainsKey(id)) {
                return _interactiveObjectsIsActive[id] || _interactiveObjectsIsMarked[id];
            }

            Debug.LogError("Can't find interactive object with ID=" + id);
            return false;
        }

        /// <summary>
        /// Tries a registered scene object with this ID first. Otherwise it uses the registered
        /// teleporter that leads to the NPC, unlock or location-upgrade definition's teleport;
        /// shops are not searched. On false, position keeps its incoming value.
        /// </summary>
        public bool GetNpcPositionOrTeleportIfExists(InteractiveObjectID id, ref Vector3 position) {
            if (_sceneNpcs == null) {
                return false;
            }

            IInteractiveObject npc = _sceneNpcs.FirstOrDefault(x => x.ID == id);
            if (npc != null) {
                position = npc.Position;
                return true;
            }

            if (_sceneTeleporters == null) {
                return false;
            }

            IEnumerable<InteractiveObjectDefenitionBase> npcData = InteractiveObjectsDB.Npcs.Select(x => x as InteractiveObjectDefenitionBase)
                .Concat(InteractiveObjectsDB.Unlocks)
                .Concat(InteractiveObjectsDB.LocationUpgrades);
            InteractiveObjectDefenitionBase interactiveObject = npcData.FirstOrDefault(x => x.InteractiveObjectID == id);
            if (interactiveObject == null) {
                return false;
            }

            PlayerTeleporter teleport = _sceneTeleporters.FirstOrDefault(x => x.TeleportToScene == interactiveObject.Teleport);
            if (teleport != null) {
                position = teleport.transform.position;
                return true;
            }

            return false;
        }

        /// <summary>
        /// With ignoreDistance the character's own position is passed, so the measured distance is
        /// 0 and the range check always passes. Otherwise the object's position goes through the
        /// normal check. An ID with no registered object does nothing.
        /// </summary>
        public void ForceClick(InteractiveObjectID id, bool ignoreDistance) {
            IInteractiveObject npc = _sceneNpcs.FirstOrDefault(x => x.ID == id);
            if (npc != null) {
                OnPersonClicked(id, !ignoreDistance ? npc.Position : CharacterControl.CharWorldPosition);
            }
        }

        private void SetIsActive(InteractiveObjectID id, bool isActive) {
            if (_interactiveObjectsIsActive.ContainsKey(id)) {
                _interactiveObjectsIsActive[id] = isActive;
                foreach (IInteractiveObject interactiveObject in _sceneNpcs.Where(x => x.ID == id)) {
                    interactiveObject.SetIsActive(isActive);
                }
            }
            else {
                Debug.LogError("Can't find interactive object with ID=" + id);
            }
        }

        /// <summary>
        /// The scene mark follows the marked value directly through the object's SetIsActive.
        /// </summary>
        private void SetIsMarked(InteractiveObjectID id, bool isActive) {
            if (_interactiveObjectsIsMarked.ContainsKey(id)) {
                _interactiveObjectsIsMarked[id] = isActive;
                foreach (IInteractiveObject interactiveObject in _sceneNpcs.Where(x => x.ID == id)) {
                    interactiveObject.SetIsActive(isActive);
                }
            }
            else {
                Debug.LogError("Can't find interactive object with ID=" + id);
            }
        }

        private void OnPersonClicked(InteractiveObjectID id, Vector3 position) {
            // Measures the distance from the character to the position sent with the click.
            float distance = Vector3.Distance(CharacterControl.CharWorldPosition, position);
            // These two IDs get a fixed tiny distance, so they respond from any range.
            if (id == InteractiveObjectID.MO_Door_Kitchen || id == InteractiveObjectID.UP_Attic_Attic) {
                distance = .1f; // hak
            }

            // The distance must be strictly below the configured activation distance.
            if (distance < ProjectSettingsDB.NpcTapProcessorActivationDistance) {
                var interactiveObject = _sceneNpcs.FirstOrDefault(x => x.ID == id);

                // Indexing without a key check relies on UpdateInteractiveObjects having added
                // every enum ID.
                if (_interactiveObjectsIsActive[id]) {
                    // An active ID runs its first listener, then the native behaviour without
                    // propagation, so only shop types still open their own UI.
                    if (_listeners.ContainsKey(id) && _listeners[id].Count > 0) {
                        _listeners[id][0].Invoke();
                    }

                    if (interactiveObject != null) {
                        PlayNativeBehaviour(interactiveObject, false);
                    }
                }
                else if (interactiveObject != null) {
                    // An inactive ID runs its type's full default behaviour.
                    PlayNativeBehaviour(interactiveObject, true);
                }
            }
        }

        /// <summary>
        /// Shop and Shop2D always run their controller. Npc, Unlock and LocationUpgrade run theirs
        /// only when propagateToNative is true. For example, an active Unlock with a listener runs
        /// only the listener. Any other type falls through to the NPC controller.
        /// </summary>
        private void PlayNativeBehaviour(IInteractiveObject interactiveObject, bool propagateToNative) {
            InteractiveObjectType type = InteractiveObjectsDB.GetInteractiveObjectType(interactiveObject.ID);
            switch (type) {
                case InteractiveObjectType.Npc:
                    if (propagateToNative) {
                        _npcController.PlayDefaultBehaviour(interactiveObject.ID);
                    }

                    break;
                case InteractiveObjectType.Shop2D:
                    _shop2DController.PlayDefaultBehaviour(interactiveObject.ID);
                    break;
                case InteractiveObjectType.Unlock:
                    if (propagateToNative) {
                        _unlockController.PlayDefaultBehaviour(interactiveObject.ID);
                    }

                    break;
                case InteractiveObjectType.LocationUpgrade:
                    if (propagateToNative) {
                        _locationUpgradeController.PlayDefaultBehaviour(interactiveObject.ID);
                    }

                    break;
                case InteractiveObjectType.Shop:
                    _shopController.PlayDefaultBehaviour(interactiveObject.ID);
                    break;
                default:
                    _npcController.PlayDefaultBehaviour(interactiveObject.ID);
                    break;
            }
        }

        private void UpdateInteractiveObjects() {
            // Enum.GetValues yields boxed enum values, which are cast through int back to
            // InteractiveObjectID.
            foreach (object id in Enum.GetValues(typeof(InteractiveObjectID))) {
                var interactiveObjectID = (InteractiveObjectID)(int)id;
                InteractiveObjectType type = InteractiveObjectsDB.GetInteractiveObjectType(interactiveObjectID);
                if (!_interactiveObjectsIsVisible.ContainsKey(interactiveObjectID)) {
                    // Only Npc-type IDs start visible. IDs absent from the DB are also typed Npc,
                    // so they start visible too. Entries loaded from a save keep their values.
                    _interactiveObjectsIsVisible.Add(interactiveObjectID, type == InteractiveObjectType.Npc);
                }

                if (!_interactiveObjectsIsActive.ContainsKey(interactiveObjectID)) {
                    _interactiveObjectsIsActive.Add(interactiveObjectID, false);
                }

                if (!_interactiveObjectsIsMarked.ContainsKey(interactiveObjectID)) {
                    _interactiveObjectsIsMarked.Add(interactiveObjectID, false);
                }
            }
        }

        /// <summary>
        /// Unlock-quest tracking sets or clears the marked flag for the object.
        /// </summary>
        private void OnUnlockQuestChangeTrackingState(InteractiveObjectID interactiveObjectID, bool isEnabled) {
            SetIsMarked(interactiveObjectID, isEnabled);
        }
    }
}
