// Stand-in for PlayMaker: named events that move an FSM from one state to another.
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
	public sealed class FsmEvent
	{
		private static readonly Dictionary<string, FsmEvent> Events = new Dictionary<string, FsmEvent>();

		public const string FinishedName = "FINISHED";

		private FsmEvent(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }

		public static FsmEvent GetFsmEvent(string name)
		{
			if (name == null)
			{
				return null;
			}
			lock (Events)
			{
				FsmEvent fsmEvent;
				if (!Events.TryGetValue(name, out fsmEvent))
				{
					fsmEvent = new FsmEvent(name);
					Events.Add(name, fsmEvent);
				}
				return fsmEvent;
			}
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
