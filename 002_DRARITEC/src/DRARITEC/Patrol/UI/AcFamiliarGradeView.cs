/*
 * Drives four fixed star slots from a grade-to-texture dictionary. BuildGrid disables every slot,
 * enables those whose grade number appears as a key with the texture it maps to, and attaches a
 * tutorial highlight to the slot of the highest key. Each slot's click goes to its own handler,
 * which raises TextureSelected with that grade's texture name. Initialize passes the atlas list to
 * all four slots and must run before BuildGrid enables any of them.
 */
namespace DRARITEC.Patrol.UI
{
    using global::System.Collections.Generic;
    using global::System.Linq;
    using NGUI.AtlasGenerator;
    using TutorialHiglights;
    using UnityEngine;
    using global::System;

    public class AcFamiliarGradeView : MonoBehaviour
    {
        [SerializeField]
        private AcCollectableGradeItemView _star1;

        [SerializeField]
        private AcCollectableGradeItemView _star2;

        [SerializeField]
        private AcCollectableGradeItemView _star3;

        [SerializeField]
        private AcCollectableGradeItemView _star4;

        /// <summary>
        /// Set by BuildGrid and read by the click handlers; a click before BuildGrid would find it
        /// null.
        /// </summary>
        private IDictionary<int, string> _gradeTextureNamePairs;

        public event Action<string> TextureSelected = (x) => { };

        public void Initialize(AtlasList atlasList)
        {
            _star1.Initialize(atlasList);
            _star2.Initialize(atlasList);
            _star3.Initialize(atlasList);
            _star4.Initialize(atlasList);
        }

        public void BuildGrid(IDictionary<int, string> gradeTextureNamePairs)
        {
            // Grade numbers 1 to 4 map to the four slots; keys outside that range are stored but
            // never shown.
            _gradeTextureNamePairs = gradeTextureNamePairs;

            _star1.DisableItem();
            _star2.DisableItem();
            _star3.DisableItem();
            _star4.DisableItem();

            // Max throws on an empty key collection, so callers must supply at least one grade.
            int maxStars = gradeTextureNamePairs.Keys.Max();

            GameObject target = null;
            
            // The highest grade picks the highlighted slot: keys {1, 3} highlight star 3. A
            // maximum outside 1–4 leaves target null and adds no highlight.
            switch (maxStars)
            {
                case 1:

                    target = _star1.gameObject;

                    break;

                case 2:

                    target = _star2.gameObject;

                    break;

                case 3:

                    target = _star3.gameObject;

                    break;

                case 4:

                    target = _star4.gameObject;

                    break;
            }
            
            if (target != null)
            {
                // Each BuildGrid call adds a new HighlightPoint to the chosen slot.
                var hp = target.AddComponent<HighlightPoint>();

                hp.Name = PointName.AtticStorageConcretePhotoToSelect;
            }

            // Slots whose grade is missing stay in the disabled state set above.
            if (gradeTextureNamePairs.Keys.Contains(1))
            {
                _star1.EnableItem(_gradeTextureNamePairs[1]);
            }


            if (gradeTextureNamePairs.Keys.Contains(2))
            {
                _star2.EnableItem(_gradeTextureNamePairs[2]);
            }

            if (gradeTextureNamePairs.Keys.Contains(3))
            {
                _star3.EnableItem(_gradeTextureNamePairs[3]);
            }

            if (gradeTextureNamePairs.Keys.Contains(4))
            {
                _star4.EnableItem(_gradeTextureNamePairs[4]);
            }
        }

        private void Start()
        {
            // Subscribed in Start and removed in OnDestroy, so the four handlers stay attached for
            // the component's lifetime.
            _star1.CollectableGradeSelected += OnStar1Click;

            _star2.CollectableGradeSelected += OnStar2Click;

            _star3.CollectableGradeSelected += OnStar3Click;

            _star4.CollectableGradeSelected += OnStar4Click;
        }

        private void OnDestroy()
        {
            _star1.CollectableGradeSelected -= OnStar1Click;

            _star2.CollectableGradeSelected -= OnStar2Click;

            _star3.CollectableGradeSelected -= OnStar3Click;

            _star4.CollectableGradeSelected -= OnStar4Click;
        }

        private void OnStar1Click()
        {
            // Raises nothing for a grade missing from the current dictionary.
            if (_gradeTextureNamePairs.Keys.Contains(1))
            {
                TextureSelected(_gradeTextureNamePairs[1]);
            }
        }

        private void OnStar2Click()
        {
            if (_gradeTextureNamePairs.Keys.Contains(2))
            {
                TextureSelected(_gradeTextureNamePairs[2]);
            }
        }

        private void OnStar3Click()
        {
            if (_gradeTextureNamePairs.Keys.Contains(3))
            {
                TextureSelected(_gradeTextureNamePairs[3]);
            }
        }

        private void OnStar4Click()
        {
            if (_gradeTextureNamePairs.Keys.Contains(4))
            {
                TextureSelected(_gradeTextureNamePairs[4]);
            }
        }
    }
}
