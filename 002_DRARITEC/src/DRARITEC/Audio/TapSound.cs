/*
 * Plays the configured sound without position when OnClick is invoked; Sound can be replaced from
 * code but not read.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

namespace DRARITEC.Audio
{
    public class TapSound : MonoBehaviour
    {

        [SerializeField]
        private Sound _sound;

        public Sound Sound
        {
            set
            {
                _sound = value;
            }
        }



        public void OnClick() { _sound.Play(); }
    }
}
