/*
 * Drives one collectible in the world. Initialize must run before Update, because it stores the
 * camera, settings and character and sets a random lifetime. Each frame the sprite faces the
 * camera, fades in as the character approaches, and shows its tap icon and arrow only when the
 * character is close and roughly in the camera's view direction. Once the lifetime has passed and
 * the character is out of sight range, it raises CollectibleLifetimeEnded. A tap on the icon
 * raises CollectableClicked with the group.
 */
using System;
using UnityEngine;
using DRARITEC.Patrol.UserInput.TouchHandler;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Managers;
using DRARITEC.Patrol.Interactivity.Character;

namespace DRARITEC.Patrol.Collectables
{
    public abstract class CollectibleBehaviour : MonoBehaviour
    {
        [SerializeField]
        protected ActionTapProcessor _collectIcon;
        [SerializeField]
        protected GameObject _collectArrow;
        [SerializeField]
        MeshRenderer _texture;

        Camera _camera;
        CharacterControl _characterControl;
        ProjectSettingsDB _projectSettingsDB;
        /// <summary>
        /// The camera's forward direction, flattened to the ground plane; it is taken once in
        /// Initialize, so later camera rotation is not reflected.
        /// </summary>
        Vector2 _cameraDirection;
        DateTime _dissapearTimestamp;

        public event Action<CollectibleBehaviour, CollectibleGroup> CollectableClicked = (x, y) => { };
        public event Action<CollectibleBehaviour> CollectibleLifetimeEnded = (x) => { };

        public CollectibleGroup CollectibleGroup { get; private set; }
        
        public void Initialize(CollectibleGroup collectibleGroup, Camera cam, ProjectSettingsDB projectSettingsDB, CharacterControl characterControl)
        {
            _camera = cam;
            _projectSettingsDB = projectSettingsDB;
            _characterControl = characterControl;

            CollectibleGroup = collectibleGroup;
            _cameraDirection = new Vector2(_camera.transform.forward.x, _camera.transform.forward.z).normalized;
            name = CollectibleGroup.Name;

            _texture.material.mainTexture = CollectibleGroup.Texture;
            // Lifetime is a random number of seconds between the configured minimum and maximum,
            // counted from the Initialize call.
            _dissapearTimestamp = DateTime.UtcNow.AddSeconds(UnityEngine.Random.Range(_projectSettingsDB.CollectableLifetimeMin, _projectSettingsDB.CollectableLifetimeMax));
        }

        /// <summary>
        /// Empty here; subclasses override it to hide icons on demand.
        /// </summary>
        public virtual void HideIcons()
        {

        }

        protected virtual void UpdateIconsState(float sqrDistanceToCharacter)
        {            
            bool iconsAreShown = false;
            Vector3 offset = transform.position - _characterControl.CharWorldPosition;
            Vector2 targetDirection = new Vector2(offset.x, offset.z).normalized;
            // The horizontal direction from the character to this object must lie within the
            // configured angle of the camera direction, and the distance within the interactive
            // range; squared distances are compared to avoid a square root.
            if (Vector2.Angle(targetDirection, _cameraDirection) < _projectSettingsDB.CollectableInteractiveAngle && sqrDistanceToCharacter <= Mathf.Pow(_projectSettingsDB.CollectableInteractiveDistance, 2))
            {
                iconsAreShown = true;
            }

            _collectIcon.gameObject.SetActive(iconsAreShown);
            _collectArrow.SetActive(iconsAreShown);
        }

        void Start()
        {
            _collectIcon.OnTap += OnCollectableClicked;
            // Starts fully transparent with icons hidden, so nothing flashes before the first
            // Update sets the real state.
            _texture.material.color = new Color(1, 1, 1, 0);
            _collectIcon.gameObject.SetActive(false);
            _collectArrow.SetActive(false);
        }

        void Update()
        {
            transform.LookAt(_camera.transform.position);

            // The squared distance is computed once and shared by all three per-frame checks.
            float sqrDistanceToCharacter = (_characterControl.CharWorldPosition - transform.position).sqrMagnitude;
            UpdateIconsState(sqrDistanceToCharacter);
            UpdateTextureAlpha(sqrDistanceToCharacter);
            CheckDisappearing(sqrDistanceToCharacter);
        }

        void OnDestroy()
        {
            _collectIcon.OnTap -= OnCollectableClicked;
        }

        void UpdateTextureAlpha(float sqrDistanceToCharacter)
        {
            // The distance is clamped between the interactive and appearance ranges and mapped to
            // alpha: with ranges 3 and 10, distance 6.5 gives ratio 0.5 and alpha 0.5, 3 or closer
            // gives alpha 1, and 10 or farther gives 0.
            float clampedDistance = Mathf.Clamp(Mathf.Sqrt(sqrDistanceToCharacter), _projectSettingsDB.CollectableInteractiveDistance, _projectSettingsDB.CollectableAppearanceDistance);
            float ratio = Mathf.Clamp((clampedDistance - _projectSettingsDB.CollectableInteractiveDistance) / (_projectSettingsDB.CollectableAppearanceDistance - _projectSettingsDB.CollectableInteractiveDistance), 0, 1);

            _texture.material.color = new Color(1, 1, 1, Mathf.Abs(1 - ratio));
        }

        void CheckDisappearing(float sqrDistanceToCharacter)
        {
            // An expired collectible is only removed while the character is beyond the appearance
            // range, where it is already fully transparent.
            if (DateTime.UtcNow > _dissapearTimestamp)
            {
                if (sqrDistanceToCharacter > Mathf.Pow(_projectSettingsDB.CollectableAppearanceDistance, 2))
                {
                    CollectibleLifetimeEnded(this);
                }
                else
                {
                    // Otherwise removal is pushed back 5 seconds from the old deadline, so the
                    // check repeats about every 5 seconds while the character stays near.
                    _dissapearTimestamp = _dissapearTimestamp.AddSeconds(5);
                }
            }
        }

        void OnCollectableClicked(GameObject go)
        {
            CollectableClicked(this, CollectibleGroup);
        }
    }
}
