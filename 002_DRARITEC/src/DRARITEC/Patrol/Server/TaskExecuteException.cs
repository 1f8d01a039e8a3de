/*
 * The error type every AsyncNetworkTask failure is wrapped in; it carries only a message.
 */
using System;

namespace DRARITEC.Patrol.Server
{
	public class TaskExecuteException : Exception
	{
		public TaskExecuteException(string message) : base(message)
		{
		}
	}
}
