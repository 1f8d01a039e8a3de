/*
 * Plays and stops a Sound on a target object as an animation event. Play starts the sound at
 * TargetGameObject only if no variation of its group is already playing, Stop acts only while one
 * is, and Leave stops it unconditionally. Enter does nothing. With the default Sound.None, every
 * call is a no-op through SoundExtensions.
 */
using UnityEngine;

using DRARITEC.Animation;


namespace DRARITEC.Audio
{

    public class SoundAnimationEvent : IAnimationEvent
    {
        
        [SerializeField]
        GameObject      _targetGameObject   ;
        [SerializeField]
        Sound           _sound              = Sound.None;
        [SerializeField]
        float           _timeToPlay         = 1      ;
        [SerializeField]
        float           _timeToStop         = -1     ;
        [SerializeField]
        string          _animationName      = string.Empty;
        public Sound    Sound                   { get { return _sound           ; } set { _sound            = value; } }
        public float    TimeToPlay              { get { return _timeToPlay      ; } set { _timeToPlay       = value; } }
        public float    TimeToStop              { get { return _timeToStop      ; } set { _timeToStop       = value; } }
        public string   AnimationName           { get { return _animationName   ; } set { _animationName    = value; } }

        public GameObject       TargetGameObject        { get { return _targetGameObject    ; } set { _targetGameObject = value; } }



        public void     Enter   ()  {}

        public void     Play    ()
        {
            // The playing check covers the whole group, not just this target, so the sound will
            // not start here while it is playing on another object.
            if (_sound.IsPlaying() == false)
            {
                _sound.Play(TargetGameObject.transform);
            }
        }

        public void     Stop    ()
        {
            if (_sound.IsPlaying())
            {
                _sound.Stop(TargetGameObject.transform);
            }
        }

        public void     Leave    ()     { _sound.Stop(TargetGameObject.transform); }

    }

}
