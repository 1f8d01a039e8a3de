/*
 * Plays the default behaviour for the object with the given ID.
 */
namespace DRARITEC.Patrol.InteractiveObject
{
    public interface IInteractiveObjectController
    {
        void PlayDefaultBehaviour(InteractiveObjectID id);
    }
}
