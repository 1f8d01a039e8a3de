/*
 * Represents one display slot inside a shop. It turns taps on its tap zone into a Tapped event
 * carrying its slot ID, but only while IsActive is set. It also owns at most one instantiated ware
 * model placed at its origin. Shop3D listens to Tapped and zooms its camera to SlotCameraPosition.
 */
using System;
using DRARITEC.Patrol.UserInput.TouchHandler;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Definition
{
    public class ShopSlot : MonoBehaviour
    {
        #region Member Variables
        [SerializeField] private int _slotID;
        [SerializeField] private ActionTapProcessor _slotTapZone;
        [SerializeField] private Transform _slotCameraPosition;
        private GameObject _wareGameObject;
        #endregion

        #region Delegates
        public event Action<int> Tapped = (int slotID) => { };
        #endregion

        #region Properties
        public int SlotID => _slotID;
        /// <summary>
        /// Separate from the GameObject's active state; Shop3D treats the slot as active only when
        /// both hold.
        /// </summary>
        public bool IsActive { get; set; }
        public Transform SlotCameraPosition => _slotCameraPosition;
        #endregion

        #region Unity events
        private void Start()
        {
            _slotTapZone.OnTap += OnTapped;
        }
        private void OnDestroy()
        {
            _slotTapZone.OnTap -= OnTapped;
        }
        private void OnTapped(GameObject go)
        {
            // Taps on an inactive slot are dropped, so no zoom starts.
            if(IsActive)
                Tapped(_slotID);
        }
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawCube(_slotCameraPosition.position, new Vector3(0.1f, 0.1f, 0.1f));
            Gizmos.DrawRay(_slotCameraPosition.position, _slotCameraPosition.forward * 0.3f);
        }
        #endregion

        #region Ware Model Visualization
        /// <summary>
        /// Any previous model is destroyed first. The new one is parented to this slot, centred,
        /// turned 270 degrees about Y and scaled uniformly, e.g. 0.5 gives (0.5, 0.5, 0.5).
        /// </summary>
        public void SetWareModel(GameObject wareModel, float localScale)
        {
            DestroyWareModel();
            _wareGameObject = Instantiate(wareModel, transform, false) as GameObject;
            _wareGameObject.transform.localPosition = Vector3.zero;
            _wareGameObject.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
            _wareGameObject.transform.localScale = new Vector3(localScale, localScale, localScale);
        }
        public void DestroyWareModel()
        {
            if(_wareGameObject != null)
            {
                Destroy(_wareGameObject);
            }
        }
        public void SetSlotIsEnabled(bool isEnabled)
        {
            // Toggles the GameObject itself, which is the activeSelf half of Shop3D's active-slot
            // test.
            gameObject.SetActive(isEnabled);
        }
        #endregion
    }
}
