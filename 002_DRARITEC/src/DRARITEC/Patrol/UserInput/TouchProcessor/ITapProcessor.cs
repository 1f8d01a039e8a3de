/*
 * Handles one tap, with TapType telling whether it was a short or a long tap.
 */
namespace DRARITEC.Patrol.UserInput.TouchProcessor
{
    public interface ITapProcessor
    {
        void ProcessTap(TapType tapType);
    }
}
