/*
 * Starts and stops highlighting schemes, each identified by a StrategyName.
 */
namespace DRARITEC.Patrol.TutorialHiglights
{
    public interface IHighlights
    {
        void StartHighlightingScheme(StrategyName name);
        void StopHighlightingScheme(StrategyName name);
    }
}
