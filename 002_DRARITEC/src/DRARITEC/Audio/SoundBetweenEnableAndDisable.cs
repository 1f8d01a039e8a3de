/*
 * Plays the configured sound, following this object, while the component is enabled, and stops it
 * when the component is disabled.
 */
using UnityEngine;

namespace DRARITEC.Audio
{

    public class SoundBetweenEnableAndDisable : MonoBehaviour
    {
        [SerializeField]
        Sound _sound = Sound.None;

        public void OnEnable ()
        {
            _sound.Play(transform);
        }

        public void OnDisable ()
        {
            _sound.Stop(transform);
        }
    }

}
