/*
 * Extension methods for the legacy Animation component that find a clip's state by name and either
 * pose the object at one moment of that clip or start it playing with a chosen speed and start
 * point. A missing clip throws an exception naming the clip and its game object.
 */
using UnityEngine;

namespace DRARITEC.Unity.Extensions
{
    public static class AnimationExtensions
    {
        public static void Sample(this UnityEngine.Animation animation, string clip, float time)
        {
            var state = animation[clip];
            // Fails early with a readable message instead of a later null access on the state.
            if (state == null) throw new System.NullReferenceException("Animation '" + clip + "' not found in '" + animation.gameObject.GetPath() + "'");
            state.time = time;
            state.enabled = true;
            state.weight = 1;
            animation.Sample();
            // Enabled with full weight only for the single Sample call, so the clip applies its
            // pose once and does not keep playing.
            state.enabled = false;
        }

        public static void SampleNormalized(this UnityEngine.Animation animation, string clip, float normalizedTime)
        {
            var state = animation[clip];
            if (state == null) throw new System.NullReferenceException("Animation '" + clip + "' not found in '" + animation.gameObject.GetPath() + "'");
            state.normalizedTime = normalizedTime;
            state.enabled = true;
            state.weight = 1;
            animation.Sample();
            state.enabled = false;
        }

        public static void Play(this UnityEngine.Animation animation, string clip, float speed, float startTime)
        {
            var state = animation[clip];
            if (state == null) throw new System.NullReferenceException("Animation '" + clip + "' not found in '" + animation.gameObject.GetPath() + "'");
            state.speed = speed;
            state.weight = 1;
            // Normalized time is a fraction of the clip length, so a startTime of 0.5 starts
            // halfway.
            state.normalizedTime = startTime;
            animation.Play(state.name);
        }
    }
}
