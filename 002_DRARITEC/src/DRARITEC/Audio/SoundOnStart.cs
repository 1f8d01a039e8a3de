/*
 * Starts the configured sound, following this object, in Start, and stops it on this object when
 * the component is destroyed.
 */
using UnityEngine;

namespace DRARITEC.Audio
{

    public class SoundOnStart : MonoBehaviour
    {
        [SerializeField]
        Sound _sound = Sound.None;

        public void Start ()
        {
            _sound.Play(transform);
        }

        public void OnDestroy ()
        {
            _sound.Stop(transform);
        }

    }


}
