/*
 * Hooks called with a CharacterAtticAgent entering or leaving a point of interest.
 */
namespace DRARITEC.Patrol.Interactivity.Attic.PoiSystem.PoiActions
{
    public interface IPoiAction
    {
        void OnEnter(CharacterAtticAgent  character);
        void OnLeave(CharacterAtticAgent character);
    }
}
