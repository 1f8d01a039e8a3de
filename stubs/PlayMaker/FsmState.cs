// Stand-in for PlayMaker: a state of an FSM with its actions and its transitions on events.
namespace HutongGames.PlayMaker
{
	public class FsmState
	{
		internal FsmState(Fsm fsm, string name)
		{
			Fsm = fsm;
			Name = name;
			Actions = new FsmStateAction[0];
			Transitions = new FsmTransition[0];
		}

		public Fsm Fsm { get; private set; }

		public string Name { get; private set; }

		public FsmStateAction[] Actions { get; internal set; }

		public FsmTransition[] Transitions { get; internal set; }

		/// <summary>
		/// True from the start of its enter to the start of its exit.
		/// </summary>
		internal bool IsActive { get; set; }

		/// <summary>
		/// True while the actions' OnEnter run: finishing then waits until all have entered.
		/// </summary>
		internal bool IsEntering { get; set; }

		/// <summary>
		/// Set once FINISHED has been sent for this entry.
		/// </summary>
		internal bool FinishedSent { get; set; }

		internal bool AllActionsFinished()
		{
			foreach (FsmStateAction action in Actions)
			{
				if (action.Enabled && !action.Finished)
				{
					return false;
				}
			}
			return true;
		}

		public override string ToString()
		{
			return Name;
		}
	}

	public class FsmTransition
	{
		internal FsmTransition(string eventName, string toState)
		{
			FsmEvent = FsmEvent.GetFsmEvent(eventName);
			ToState = toState;
		}

		public FsmEvent FsmEvent { get; private set; }

		public string EventName
		{
			get { return FsmEvent != null ? FsmEvent.Name : null; }
		}

		public string ToState { get; private set; }
	}
}
