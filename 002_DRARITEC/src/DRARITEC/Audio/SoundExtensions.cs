/*
 * Extension methods that drive MasterAudio, using each Sound enum value's name as a sound group
 * name. Every method returns early for Sound.None, so that value acts as "no sound". The Play
 * variants start a fire-and-forget sound, either without position or following a transform. The
 * PlayAfterStop variants skip the call while any variation of the group is playing. The Stop
 * variants return silently when no MasterAudio instance exists.
 */
using System.Linq;

using DarkTonic.MasterAudio;


namespace DRARITEC.Audio
{
    public static class SoundExtensions
    {

        public static void Play(this Sound sound)
        {
            if (sound == Sound.None)
            {
                return;
            }
            MasterAudio.PlaySoundAndForget(sound.ToString());    
        }

        public static void PlayWithDelay(this Sound sound, float delay)
        {
            if (sound == Sound.None)
            {
                return;
            }
            // Passes volume 1f and no pitch override, so only the delay differs from Play.
            MasterAudio.PlaySoundAndForget(sound.ToString(), 1f, null, delay);
        }

        public static void Play(this Sound sound, UnityEngine.Transform transform)
        {
            if (sound == Sound.None)
            {
                return;
            }
            // The sound is positioned at the transform and keeps following it while it plays.
            MasterAudio.PlaySound3DFollowTransformAndForget(sound.ToString(), transform);
        }

        public static void PlayAfterStop(this Sound sound)
        {
            if (sound == Sound.None)
            {
                return;
            }
            if (IsPlaying(sound))
                return;
            MasterAudio.PlaySoundAndForget(sound.ToString());
        }

        public static void PlayAfterStopWithDelay(this Sound sound, float delay)
        {
            if (sound == Sound.None)
            {
                return;
            }

            if (IsPlaying(sound))
            {
                return;
            }

            MasterAudio.PlaySoundAndForget(sound.ToString(), 1f, null, delay);
        }

        public static void Stop(this Sound sound)
        {
            if (sound == Sound.None)
            {
                return;
            }

            if (MasterAudio.SafeInstance == null)
            {
                return;
            }

            // Stops the group on every object, unlike the transform overload below, which stops
            // only the instances tied to that transform.
            MasterAudio.StopAllOfSound(sound.ToString());
        }

        public static void Stop(this Sound sound, UnityEngine.Transform transform)
        {
            if (sound == Sound.None || MasterAudio.SafeInstance == null)
            {
                return;
            }
            MasterAudio.StopSoundGroupOfTransform(transform, sound.ToString());
        }

        public static bool IsLoop(this Sound sound)
        {
            if (sound == Sound.None)
            {
                return false;
            }

            // True when at least one variation in the group loops.
            return MasterAudio.GrabGroup(sound.ToString()).groupVariations.Any(v => v.AudioLoops);
        }

        public static bool IsPlaying(this Sound sound)
        {
            if (sound == Sound.None)
            {
                return false;
            }

            return MasterAudio.GrabGroup(sound.ToString()).groupVariations.Any(v => v.IsPlaying);
        }

    }

}
