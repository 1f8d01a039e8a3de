/*
 * Keeps a day and a night shadow projector centred on the character and shows one of them to match
 * the nature controller's light cycle. Start limits both shadow renderers to the player layer,
 * subscribes to light cycle changes and applies the current cycle once. OnDestroy drops the
 * subscription.
 */
using DRARITEC.Patrol.Nature;
using UnityDI.SceneObjectBinding;
using DRARITEC.Patrol.Interactivity.Character;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.Cinematic
{
    public class CameraShadowProjector :  SceneObject
    {
        [SerializeField]
        private GameObject _dayShadow;

        [SerializeField]
        private GameObject _nightShadow;


        [Dependency]
        public CharacterControl CharacterControl

        {
            set; private get;
        }

        [Dependency]
        public NatureController NatureController
        {
            set; private get;
        }

        public void Start()
        {
            _dayShadow.GetComponent<DynamicShadowProjector.ShadowTextureRenderer>().cameraCullingMask = Layers.Player_LP.Mask;
            _nightShadow.GetComponent<DynamicShadowProjector.ShadowTextureRenderer>().cameraCullingMask = Layers.Player_LP.Mask;
           
            NatureController.OnLightCycleChanged += ChangeShadows;
            ChangeShadows();
        }


        public void OnDestroy()
        {

            NatureController.OnLightCycleChanged -= ChangeShadows;

        }
        private void ChangeShadows()
        {

            // Any cycle other than Night counts as day, so the two objects are always in opposite
            // states.
            _dayShadow.SetActive(NatureController.LightCycle != LightCycle.Night);
            _nightShadow.SetActive(NatureController.LightCycle == LightCycle.Night);

        }

        public void LateUpdate()
        {

            this.transform.position = CharacterControl.CharWorldPosition;

        }
    }

}
