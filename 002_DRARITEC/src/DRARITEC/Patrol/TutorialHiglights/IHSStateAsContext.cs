/*
 * Context passed to IHSState.Start; on top of IStrategyContext it offers two mediators, TextDB,
 * and SetState for switching to another state.
 */
using DRARITEC.Patrol.Dialogues;
using DRARITEC.Patrol.Tutorial;
using DRARITEC.Patrol.UI;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public interface IHSStateAsContext : IStrategyContext
    {
        AtticCustomizationMediator AtticCustomizationMediator { get; }
        DialogueMediator DialogueMediator { get; }
        TextDB TextDB { get; }
        void SetState(IHSState state);
    }
}
