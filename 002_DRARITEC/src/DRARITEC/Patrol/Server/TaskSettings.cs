/*
 * Per-task options: only the connect timeout, which is three seconds by default.
 */
namespace DRARITEC.Patrol.Server
{
	public class TaskSettings
	{
		public int TimeoutInSeconds = 3;
	}
}
