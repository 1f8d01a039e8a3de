/*
 * Shows or hides a set of scene objects by light cycle. Once injected, it subscribes to the nature
 * controller's cycle-change event and applies the current state at once. On each change it sets
 * every listed object active only while the cycle lies inside a serialized flag mask.
 */
using DRARITEC.Patrol.Nature;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace Assets.Scripts.Nature
{
    public class LifeCycleListener : SceneObject, IDependent
    {
        [SerializeField]
        [EnumFlag]
        private LightCycle _cyclesToEnable;

        [SerializeField]
        private GameObject[] _objectsToSetEnabled;

        [Dependency]
        public NatureController NatureController
        {
            get;
            set;
        }

        public void OnInjected()
        {
            if (NatureController != null)
            {
                NatureController.OnLightCycleChanged += TimeChanged;
                // Runs once at injection so the objects start in the right state without waiting
                // for the first change.
                TimeChanged();
            }
        }

        public void OnDestroy()
        {
            NatureController.OnLightCycleChanged -= TimeChanged;
        }

        private void TimeChanged()
        {
            if (_objectsToSetEnabled == null)
            {
                return;
            }
            if (NatureController == null)
            {
                return;
            }
            // True when every bit of the current cycle is in the mask. For example, mask
            // Evening|Night enables the objects at Night and disables them at Morning.
            bool flag = (_cyclesToEnable & NatureController.LightCycle) == NatureController.LightCycle;
            GameObject[] objectsToSetEnabled = _objectsToSetEnabled;
            foreach (GameObject gameObject in objectsToSetEnabled)
            {
                if (gameObject != null)
                {
                    gameObject.SetActive(flag);
                }
            }
        }
    }
}
