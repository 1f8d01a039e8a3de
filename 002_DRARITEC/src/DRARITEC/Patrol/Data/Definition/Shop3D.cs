/*
 * Runs one 3D shop scene. On Start it collects the ShopSlot children, wires the exit, sell and
 * hard shop tap zones, and registers the shop and each slot with the ShopsManager. Enter swaps in
 * a fresh character model and picks which hard shop object is shown. Slot taps and
 * SelectNextActiveSlotIfAvailable both lead to CameraZoomIn, which tweens the camera to a slot and
 * raises SlotClicked when the move ends. CameraZoomOut tweens back to the overview point, and the
 * _zooming flag blocks overlapping zoom-ins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DRARITEC.Patrol.UserInput.TouchHandler;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Definition
{
    public class Shop3D : SceneObject
    {
        #region Member Variables
        /// <summary>
        /// Seconds used by every camera move and rotate tween, both in and out.
        /// </summary>
        private const float SlotZoomDuration = 0.5f;
        [SerializeField] private ShopID _shopID;
        [SerializeField] private Camera _camera;
        [SerializeField] private Transform _cameraPosition;
        [SerializeField] private Transform _characterSpawnPoint;
        [SerializeField] private ActionTapProcessor _exit;
        [SerializeField] private ActionTapProcessor _sell;
        [SerializeField] private ActionTapProcessor _hardShopEnabled;
        [SerializeField] private GameObject _hardShopDisabled;
        [SerializeField] private GameObject _slotsParent;
        /// <summary>
        /// Filled in Start, so GetActiveShopSlotsCount and slot navigation need Start to have run
        /// first.
        /// </summary>
        private List<ShopSlot> _slots;
        private GameObject _character;
        /// <summary>
        /// True from the start of a zoom-in tween until its move completes; while set, further
        /// zoom-ins and slot navigation are ignored.
        /// </summary>
        private bool _zooming;
        #endregion

        #region Delegates
        public event Action<int> SlotClicked = (int slotID) => { };
        public event Action ExitClicked = () => { };
        public event Action SellClicked = () => { };
        public event Action HardShopClicked = () => { };
        #endregion

        #region Dependency Properties
        [Dependency] public Patrol.Data.Managers.ShopsManager ShopsManager { private get; set; }
        #endregion

        #region Properties
        public ShopID ShopID => _shopID;
        public Camera ShopCamera => _camera;
        #endregion

        #region Public Methods
        /// <summary>
        /// Only one character instance exists at a time: any earlier one is destroyed, then the
        /// prefab is instantiated under the spawn point with worldPositionStays false, so it takes
        /// the spawn point's local frame. Exactly one of the two hard shop objects ends up shown.
        /// </summary>
        public void Enter(GameObject characterPrefab, bool hardShopIsActive)
        {
            if(_character != null)
            {
                Destroy(_character);
            }
            _character = Instantiate(characterPrefab, _characterSpawnPoint, false) as GameObject;
            _hardShopEnabled.gameObject.SetActive(hardShopIsActive);
            _hardShopDisabled.gameObject.SetActive(!hardShopIsActive);
        }
        public void CameraZoomOut()
        {
            // Move and rotate run in parallel with the same duration; this path neither checks nor
            // changes _zooming.
            _camera.transform.DOMove(_cameraPosition.position, SlotZoomDuration);
            _camera.transform.DORotate(_cameraPosition.eulerAngles, SlotZoomDuration);
        }
        public int GetActiveShopSlotsCount()
        {
            // A slot counts only if its own GameObject is active (activeSelf, ignoring parents)
            // and its IsActive flag is set; SetSlotIsEnabled drives the first, IsActive the
            // second.
            return _slots.Where(x => x.gameObject.activeSelf && x.IsActive).Count();
        }
        public void SelectNextActiveSlotIfAvailable(int selectedSlotID, bool iterateLeft)
        {
            if (_zooming)
                return;
            ShopSlot selectedSlot = _slots.FirstOrDefault(x => { return x.SlotID == selectedSlotID; });
            List<ShopSlot> activeSlots = _slots.Where(x => x.gameObject.activeSelf && x.IsActive).ToList();
            // With fewer than two active slots there is no other slot to move to, so the camera
            // returns to the overview point instead.
            if (activeSlots.Count < 2)
            {
                CameraZoomOut();
                return;
            }
            int currentSlotIndex = activeSlots.IndexOf(selectedSlot);
            int nextSlotIndex = 0;
            // Wraps around the active list: with 3 active slots, index 0 going left gives 2, index
            // 2 going right gives 0, and any other index moves by one.
            if (iterateLeft)
            {
                if (currentSlotIndex == 0)
                {
                    nextSlotIndex = activeSlots.Count - 1;
                }
                else
                {
                    nextSlotIndex = currentSlotIndex - 1;
                }
            }
            else
            {
                if (currentSlotIndex == activeSlots.Count - 1)
                {
                    nextSlotIndex = 0;
                }
                else
                {
                    nextSlotIndex = currentSlotIndex + 1;
                }
            }
            ShopSlot nextSlot = activeSlots[nextSlotIndex];
            CameraZoomIn(nextSlot.SlotID);
        }
        #endregion

        #region Private Methods
        private void Start()
        {
            // The parameterless GetComponentsInChildren skips inactive GameObjects, so slots that
            // are disabled at this moment are not collected.
            _slots = new List<ShopSlot>(_slotsParent.GetComponentsInChildren<ShopSlot>());
            _camera.gameObject.SetActive(false);
            _exit.OnTap += OnExitClick;
            _sell.OnTap += OnSellClick;
            _hardShopEnabled.OnTap += OnHardShopEnabledClick;

            // The shop is registered first, then each slot, and OnFinishShopRegistration runs only
            // after every collected slot is registered.
            ShopsManager.RegisterShop(this);
            foreach(var slot in _slots)
            {
                ShopsManager.RegisterShopSlot(slot);
                // A slot tap passes its slot ID straight to CameraZoomIn.
                slot.Tapped += CameraZoomIn;
            }
            ShopsManager.OnFinishShopRegistration(this);

        }
        private void OnDestroy()
        {
            _exit.OnTap -= OnExitClick;
            _sell.OnTap -= OnSellClick;

            // Mirrors Start: unregisters the shop and every collected slot and detaches the zoom
            // handler from each.
            ShopsManager.UnregisterShop(this);
            foreach (var slot in _slots)
            {
                ShopsManager.UnregisterShopSlot(slot);
                slot.Tapped -= CameraZoomIn;
            }
        }
        private void OnExitClick(GameObject go)
        {
            ExitClicked();
        }
        private void OnSellClick(GameObject go)
        {
            SellClicked();
        }
        private void OnHardShopEnabledClick(GameObject go)
        {
            HardShopClicked();
        }
        private void CameraZoomIn(int slotID)
        {
            if (_zooming)
                return;
            // An unknown ID does nothing; a known one sets _zooming and tweens position and
            // rotation together.
            ShopSlot slot = _slots.FirstOrDefault(x => x.SlotID == slotID);
            if(slot != null)
            {
                _zooming = true;
                // SlotClicked fires only after the move tween finishes, and _zooming is cleared
                // just before it, so a handler may start another zoom.
                _camera.transform.DOMove(slot.SlotCameraPosition.position, SlotZoomDuration).OnComplete(() =>
                {
                    _zooming = false;
                    SlotClicked(slotID);
                });
                _camera.transform.DORotate(slot.SlotCameraPosition.eulerAngles, SlotZoomDuration);
            }
        }
        #endregion
        #region Unity Methods
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.green;
            // Editor marker: a green cube with a short ray along the overview point's forward
            // direction.
            Gizmos.DrawCube(_cameraPosition.position, new Vector3(0.15f, 0.15f, 0.15f));
            Gizmos.DrawRay(_cameraPosition.position, _cameraPosition.forward * 0.3f);
        }
        #endregion
    }
}
