/*
 * Effect playback control; when Stop's clear parameter is omitted, it is false.
 */
namespace DRARITEC.Unity
{
    public interface IControlableFX
    {
        bool IsPlaying { get; }
        void Play();
        void Stop (bool clear = false) ;
    }
}
