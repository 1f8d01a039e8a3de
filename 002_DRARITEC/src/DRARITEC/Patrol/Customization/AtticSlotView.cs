/*
 * Shows one attic slot in the scene: it holds one prefab instance as a child, an action icon and a
 * photo widget, and turns taps into an OnClick event. SetView swaps the displayed instance and
 * records its name. ClearView shows DefaultPrefab under the name "DefaultPrefab", and
 * SetActiveActionIcon compares against that name, so the icon can only appear on a cleared slot.
 * SwitchActive turns the icon and the tap collider on or off together.
 */
using System;
using DRARITEC.Patrol.Customization;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.UserInput.TouchProcessor;
using UnityEngine;

namespace DRARITEC.Patrol.Customization
{
    /// <summary>
    /// Unity adds a BoxCollider if none is present; SwitchActive and OnDrawGizmos both fetch it
    /// without a null check.
    /// </summary>
    [RequireComponent(typeof (BoxCollider))]
    public class AtticSlotView : MonoBehaviour, ITapProcessor
    {
        /// <summary>
        /// Starting with a no-op delegate lets ProcessTap invoke it even when nobody has
        /// subscribed.
        /// </summary>
        private Action<AtticSlotView> _onClick = x => { };

        public event Action<AtticSlotView> OnClick
        {
            add { _onClick += value; }
            remove { _onClick -= value; }
        }
        
        /// <summary>
        /// Defaults to a linear ramp from (0,0) to (1,1); as a public field it can be edited in the
        /// Inspector.
        /// </summary>
        public AnimationCurve RotateAnimationCurve =
            new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));

        public AnimationCurve PositionAnimationCurve =
            new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        public DecorType DecorType;
        public int Id;
        public GameObject DefaultPrefab;
        public Camera PreviewCamera;
        public GameObject BillboardActionIcon;

        private GameObject _prefab;
        private string _itemName;

        private UISprite _photo;
        private UITexture _texturePhoto;

        #region public

        /// <summary>
        /// Every tap type is treated the same and raises OnClick with this slot.
        /// </summary>
        public void ProcessTap(TapType tapType)
        {
            _onClick(this);
        }

        /// <summary>
        /// Only the name is compared, so a second call with the same name keeps the existing
        /// instance even if a different prefab is passed.
        /// </summary>
        public void SetView(string _name, GameObject prefab)
        {
            if(_name == _itemName)
            {
                return;
            }
            _itemName = _name;
            if(_prefab != null)
            {
                // DestroyImmediate removes the old instance at once, whereas Destroy would wait
                // until the end of the frame, so the old and new instances never exist together.
                DestroyImmediate(_prefab);
            }
            _prefab = Instantiate(prefab, transform) as GameObject;
            _prefab.layer = 8;
            _prefab.transform.localPosition = Vector3.zero;
        }

        public void ClearView()
        {
            SetView("DefaultPrefab", DefaultPrefab);
        }

        public void SwitchActive(bool val)
        {
            SetActiveActionIcon(val);
            GetComponent<BoxCollider>().enabled = val;
        }

        public void SetActiveActionIcon(bool val)
        {
            if(_itemName == "DefaultPrefab")
            {
                BillboardActionIcon.SetActive(val);
            }
            else
            {
                BillboardActionIcon.SetActive(false);
            }
        }

        /// <summary>
        /// The first UISprite found among the children is cached on the first call; a null atlas
        /// keeps the sprite's current atlas.
        /// </summary>
        public void SetPhoto(string spriteName, UIAtlas atlas)
        {
            if(_photo == null)
            {
                _photo = GetComponentInChildren<UISprite>();
            }
            _photo.spriteName = spriteName;
            if(atlas != null)
            {
                _photo.atlas = atlas;
            }
        }

        public void SetPhoto(Texture texture)
        {
            if(_texturePhoto == null)
            {
                _texturePhoto = GetComponentInChildren<UITexture>();
            }
            _texturePhoto.mainTexture = texture;
            _texturePhoto.Update();
        }

        #endregion

        #region private

        /// <summary>
        /// Draws the collider box as a translucent green cube in the Scene view, using the
        /// collider's center and size as given, without the object's rotation or scale.
        /// </summary>
        private void OnDrawGizmos()
        {
            BoxCollider boxColl = GetComponent<BoxCollider>();
            Gizmos.color = new Color(0, 1f, 0, 0.7f);
            Gizmos.DrawCube(transform.position + boxColl.center, boxColl.size);
        }

        /// <summary>
        /// Builds a child holding a UIPanel, then a sprite child under it scaled to 0.3 with zero
        /// depth scale, and caches that sprite as _photo.
        /// </summary>
        private void CreatePhotoObject()
        {
            var panelGo = new GameObject();
            panelGo.transform.SetParent(transform);
            panelGo.transform.localPosition = Vector3.zero;
            panelGo.transform.localRotation = Quaternion.identity;
            panelGo.AddComponent<UIPanel>();

            var photoHolder = new GameObject();
            photoHolder.transform.SetParent(panelGo.transform);
            photoHolder.transform.localPosition = Vector3.zero;
            photoHolder.transform.localRotation = Quaternion.identity;
            photoHolder.transform.localScale = new Vector3(0.3f, 0.3f, 0);
            _photo = photoHolder.AddComponent<UISprite>();
            _photo.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            _photo.width = 1;
            _photo.height = 1;
        }

        #endregion
    }
}
