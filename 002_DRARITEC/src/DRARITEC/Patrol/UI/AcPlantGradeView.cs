/*
 * Offers grade choices for two fixed grades, 1 and 4, taken from a map of grade number to texture
 * name, and reports the chosen texture name through TextureSelected. BuildGrid stores the map,
 * disables both items and enables each one whose grade is a key. Click handlers look the name up
 * in the stored map, so BuildGrid must run before either item can be clicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NGUI.AtlasGenerator;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class AcPlantGradeView : MonoBehaviour
    {
        public event Action<string> TextureSelected = x => { };

        private IDictionary<int, string> _gradeTextureNamePairs;

        [SerializeField]
        private AcCollectableGradeItemView _star1;
        [SerializeField]
        private AcCollectableGradeItemView _star4;

        public void Initialize(AtlasList atlasList)
        {
            _star1.Initialize(atlasList);
            _star4.Initialize(atlasList);
        }

        /// <summary>
        /// Keys other than 1 and 4 are ignored: a map with keys 1, 2 and 3 enables only _star1, and
        /// an empty map leaves both disabled.
        /// </summary>
        public void BuildGrid(IDictionary<int, string> gradeTextureNamePairs)
        {
            _gradeTextureNamePairs = gradeTextureNamePairs;
            _star1.DisableItem();
            _star4.DisableItem();

            if (gradeTextureNamePairs.Keys.Contains(1))
            {
                _star1.EnableItem(_gradeTextureNamePairs[1]);
            }

            if (gradeTextureNamePairs.Keys.Contains(4))
            {
                _star4.EnableItem(_gradeTextureNamePairs[4]);
            }
        }

        private void Start()
        {
            _star1.CollectableGradeSelected += OnStar1Click;
            _star4.CollectableGradeSelected += OnStar4Click;
        }

        private void OnDestroy()
        {
            _star1.CollectableGradeSelected -= OnStar1Click;
            _star4.CollectableGradeSelected -= OnStar4Click;
        }

        /// <summary>
        /// Checks the key again, so a click on a grade missing from the map raises nothing.
        /// </summary>
        private void OnStar1Click()
        {
            if (_gradeTextureNamePairs.Keys.Contains(1))
            {
                TextureSelected(_gradeTextureNamePairs[1]);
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
