/*
 * Gatherer lifecycle: Init receives the StatisticsService context, and Dispose is the closing
 * call.
 */
namespace DRARITEC.Patrol.Statistics
{
	public interface IStatisticsGatherer
	{
		void Init(StatisticsService context);

		void Dispose();
	}
}
