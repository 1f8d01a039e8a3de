/*
 * Creates the IStrategy that matches a given StrategyName value.
 */
namespace DRARITEC.Patrol.TutorialHiglights
{
    public interface IHighlightFactory
    {
        IStrategy CreateStartegyByName(StrategyName name);
    }
}
