/*
 * Scene object that, after the base class's Awake, instantiates the assigned sound controller
 * prefab once per Awake.
 */
using UnityEngine;
using UnityDI;
using UnityDI.SceneObjectBinding;

namespace DRARITEC.Patrol
{
    public class SoundController : SceneObject
    {
        [SerializeField]
        private GameObject _soundControllerPrefab;

        public override void Awake()
        {
            base.Awake();
            Instantiate(_soundControllerPrefab);
        }

        public void Start()
        {
        }

    }
}
