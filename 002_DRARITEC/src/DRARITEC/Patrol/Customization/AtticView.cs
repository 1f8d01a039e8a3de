/*
 * Runs the attic scene: serialized slot views show decor items, and a second camera flies from the
 * game camera to a slot's preview camera and back. Initialize must run before any zoom or slot
 * call, because it caches the game camera, creates the zoom camera and hooks each slot's click to
 * ZoomToItem. A finished zoom-in raises OnSlotClick with the slot's id and decor type, and a
 * finished zoom-out raises OnFinishZoomOut. The other public methods find slots by decor type and
 * id to set or clear their models and photos.
 */
using DRARITEC.Patrol.Data;
using DRARITEC.Patrol.Trade;
using UnityDI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityDI.SceneObjectBinding;

namespace DRARITEC.Patrol.Customization
{
    public class AtticView : SceneObject, IDependent
    {
        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscribers does not
        /// throw.
        /// </summary>
        public event Action<int, DecorType> OnSlotClick = (int i, DecorType type) => {};
        public event Action OnStartZoom = () => { };
        public event Action OnFinishZoomOut = () => { };

        [SerializeField]
        private AtticSlotView[] _slots;
        [SerializeField]
        private float _timeZoomCameraAnimation = 1;

        [Dependency]
        public IAttic3DController Attic3DController { get; private set; }
        [Dependency]
        new public Camera Camera { get; private set; }

        /// <summary>
        /// Which of the two cameras is enabled is the zoom state: game on and zoom off means idle,
        /// zoom on and game off means zoomed in or animating.
        /// </summary>
        private Camera _zoomCamera;
        private Camera _gameCamera;

        void ZoomToItem(AtticSlotView view)
        {
            // Zooming in starts only from the idle state, so clicks while zoomed in or zooming out
            // are ignored.
            if (!_zoomCamera.enabled && _gameCamera.enabled)
            {
                StopAllCoroutines();
                StartCoroutine(ZoomAnimation(view));
            }
        }
        public void ZoomOutCamera()
        {
            // The cameras are swapped at the start of a zoom-in, so this also fires mid zoom-in;
            // StopAllCoroutines then cancels it, OnSlotClick is never raised, and the zoom-out
            // starts from the partial pose.
            if (_zoomCamera.enabled && !_gameCamera.enabled)
            {
                StopAllCoroutines();
                StartCoroutine(ZoomOutAnimation());
            }
        }
        private IEnumerator ZoomAnimation(AtticSlotView view)
        {
            OnStartZoom();
            SwitchActive(false);

            _gameCamera.enabled = false;
            _zoomCamera.enabled = true;

            // Progress is elapsed time over duration, from 0 to just under 1; with duration 1 and
            // 0.25 s elapsed, position and rotation use the slot's curves at 0.25, while field of
            // view and slot alpha (0.75) use 0.25 linearly.
            float beginTime = Time.time;
            while (Time.time - beginTime < _timeZoomCameraAnimation)
            {
                // The blend starts from the game camera's pose read each frame, not from the zoom
                // camera's previous pose.
                _zoomCamera.transform.position = Vector3.Lerp(_gameCamera.transform.position, view.PreviewCamera.transform.position, view.PositionAnimationCurve.Evaluate(((Time.time - beginTime) / _timeZoomCameraAnimation)));
                _zoomCamera.transform.rotation = Quaternion.Lerp(_gameCamera.transform.rotation, view.PreviewCamera.transform.rotation, view.RotateAnimationCurve.Evaluate((Time.time - beginTime) / _timeZoomCameraAnimation));
                _zoomCamera.fieldOfView = Mathf.Lerp(_gameCamera.fieldOfView, view.PreviewCamera.fieldOfView, (Time.time - beginTime) / _timeZoomCameraAnimation);
                Shader.SetGlobalFloat("_alpha_ItemsSlots", Mathf.Lerp(1, 0, (Time.time - beginTime) / _timeZoomCameraAnimation));
                yield return 0;
            }

            // The loop ends before progress reaches 1, so the end pose is set exactly here.
            _zoomCamera.transform.position = view.PreviewCamera.transform.position;
            _zoomCamera.transform.rotation = view.PreviewCamera.transform.rotation;
            _zoomCamera.fieldOfView = view.PreviewCamera.fieldOfView; 
            // Raised only when the zoom-in runs to completion.
            OnSlotClick(view.Id, view.DecorType);
        }
        private IEnumerator ZoomOutAnimation()
        {
            // The start is wherever the zoom camera is now, which may be partway through a
            // cancelled zoom-in.
            Vector3 startPosition = _zoomCamera.transform.position;
            Quaternion startRotation = _zoomCamera.transform.rotation;
            float startFieldOfView = _zoomCamera.fieldOfView;

            float beginTime = Time.time;
            while (Time.time - beginTime < _timeZoomCameraAnimation)
            {
                _zoomCamera.transform.position = Vector3.Lerp(startPosition, _gameCamera.transform.position, (Time.time - beginTime) / _timeZoomCameraAnimation);
                _zoomCamera.transform.rotation = Quaternion.Lerp(startRotation, _gameCamera.transform.rotation, (Time.time - beginTime) / _timeZoomCameraAnimation);
                _zoomCamera.fieldOfView = Mathf.Lerp(startFieldOfView, _gameCamera.fieldOfView, (Time.time - beginTime) / _timeZoomCameraAnimation);
                Shader.SetGlobalFloat("_alpha_ItemsSlots", Mathf.Lerp(0, 1, (Time.time - beginTime) / _timeZoomCameraAnimation));
                yield return 0;
            }

            _zoomCamera.transform.position = _gameCamera.transform.position;
            _zoomCamera.transform.rotation = _gameCamera.transform.rotation;
            _zoomCamera.fieldOfView = _gameCamera.fieldOfView; ;

            // The cameras switch back only here, so the zoomed state holds for the whole zoom-out.
            _gameCamera.enabled = true;
            _zoomCamera.enabled = false;
            SwitchActive(true);
            
            OnFinishZoomOut();
        }

        public void Initialize()
        {
            _gameCamera = Camera;
            
            GameObject zoomCameraObject = new GameObject();
            zoomCameraObject.name = "AtticZoomCamera";
            _zoomCamera = zoomCameraObject.AddComponent<Camera>();
            // CopyFrom takes the game camera's settings and pose; the extra culling layer and
            // higher depth make the zoom camera draw over it when enabled.
            _zoomCamera.CopyFrom(_gameCamera);
            _zoomCamera.cullingMask |= 1 << 16; //Set "preview" layer
            _zoomCamera.depth += 1;
            _zoomCamera.enabled = false;

            foreach (var slotView in _slots)
            {
                slotView.OnClick += ZoomToItem;
                slotView.ClearView();
                slotView.gameObject.layer = 8;
                slotView.SwitchActive(false);
            }

            // Ids must be unique within each decor type; duplicates are only logged, and later
            // lookups with FirstOrDefault reach the first match.
            var array = _slots.GroupBy(x => x.DecorType);
            foreach (var elem in array)
            {
                if (elem.GroupBy(x => x.Id).Any(x => x.Count() > 1))
                    Debug.LogError("The same slots in Scene!");
            }

            // Leaves every slot hidden, outlines off and slot alpha at 0 until SwitchActive(true).
            SwitchActive(false);
        }

        /// <summary>
        /// Only slots of the given type change; a slot is filled when both dictionaries hold its id
        /// and cleared otherwise.
        /// </summary>
        public void SetView(DecorType type, Dictionary<int, string> slotsName, Dictionary<int, GameObject> slotsPrefab)
        {
            var items = _slots.Where(x => x.DecorType == type);
            foreach (var item in items)
            {
                if (slotsName.ContainsKey(item.Id) && slotsPrefab.ContainsKey(item.Id))
                {
                    item.SetView(slotsName[item.Id], slotsPrefab[item.Id]);
                }
                else
                {
                    item.ClearView();
                }
            }
        }
        /// <summary>
        /// An unknown type and id pair is ignored without a log, unlike ClearView.
        /// </summary>
        public void SetModel(DecorType type, int id, string itemName, GameObject prefab)
        {
            var item = _slots.Where(x => x.DecorType == type).FirstOrDefault(x => x.Id == id);
            if (item != null)
                item.SetView(itemName, prefab);
        }

        public void ClearView(int slotIndex, DecorType decorType)
        {
            AtticSlotView slotView = _slots.Where(x => x.DecorType == decorType).FirstOrDefault(x => x.Id == slotIndex);
            if (slotView != null)
            {
                slotView.ClearView();
            }
            else
            { 
                Debug.LogError(decorType + " whith id \"" +slotIndex + "\" is not exists");
            }
        }
        public void OnInjected()
        {
            // Registers with the controller once dependencies are injected; OnDestroy unregisters
            // it.
            Attic3DController.InitializeView(this);
        }
        public void OnDestroy()
        {
            Attic3DController.DisposeView(this);
        }
        public void SwitchActive(bool val)
        {
            SetActiveOutline(val);
            // These are global shader values, so every material reading them is affected, not only
            // the slots here.
            Shader.SetGlobalFloat("_alpha_ItemsSlots", val ? 1 : 0);
            foreach (var slotView in _slots)
                slotView.SwitchActive(val);
        }
        public void SetActiveOutline(bool val)
        {
            // Off is written as -1, not 0.
            Shader.SetGlobalFloat("_OutlineEnabled", val ? 1 : -1);
        }
        public void SetTexture(DecorType type, int slotIndex, UIAtlas atlas, string item)
        {
            // The empty name is replaced before the type check; only Frame slots take atlas
            // photos.
            if (string.IsNullOrEmpty(item))
                item = "Photo_Null";

            if (type != DecorType.Frame) return;
            
            AtticSlotView slotView = _slots.Where(x => x.DecorType == type).FirstOrDefault(x => x.Id == slotIndex);
            if (slotView != null)
                slotView.SetPhoto(item, atlas);
        }
        public void SetTexture(DecorType type, int slotIndex, Texture texture)
        {
            // Only Vase slots take a plain texture.
            if (type != DecorType.Vase) return;

            AtticSlotView slotView = _slots.Where(x => x.DecorType == type).FirstOrDefault(x => x.Id == slotIndex);
            if (slotView != null)
                slotView.SetPhoto(texture);
        }
        public void SetTextures(DecorType type, Dictionary<int, string> slots, Dictionary<int, UIAtlas> atlases)
        {
            if (type != DecorType.Frame) return;
            
            var items = _slots.Where(x => x.DecorType == type);
            foreach (var item in items)
            {
                // A slot missing from either dictionary keeps its current photo, unlike SetView,
                // which clears it.
                if (slots.ContainsKey(item.Id) && atlases.ContainsKey(item.Id))
                {
                    string itemName = slots[item.Id];
                    if (string.IsNullOrEmpty(itemName))
                        itemName = "Photo_Null";
                    item.SetPhoto(itemName, atlases[item.Id]);
                }
            }
        }
        public void SetTextures(DecorType type, Dictionary<int, Texture> slots)
        {
            if (type != DecorType.Vase) return;

            var items = _slots.Where(x => x.DecorType == type);
            foreach (var item in items)
            {
                {
                    // Vase slots whose id is absent keep their current texture.
                    if (slots.ContainsKey(item.Id))
                        item.SetPhoto(slots[item.Id]);
                }
            }
        }
    }
}
