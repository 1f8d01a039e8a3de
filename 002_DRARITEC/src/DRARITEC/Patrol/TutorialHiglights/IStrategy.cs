/*
 * A strategy is run against an IStrategyContext and ended with Stop.
 */
namespace DRARITEC.Patrol.TutorialHiglights
{
    public interface IStrategy
    {
        void Run(IStrategyContext context);
        void Stop();
    }
}
