// Stand-in for PlayMaker: the base of every action that runs inside an FSM state.

namespace HutongGames.PlayMaker
{
	public abstract class FsmStateAction
	{
		protected FsmStateAction()
		{
			Enabled = true;
		}

		public Fsm Fsm { get; private set; }

		public FsmState State { get; set; }

		public bool Enabled { get; set; }

		public bool Finished { get; internal set; }

		/// <summary>
		/// True between OnEnter and OnExit.
		/// </summary>
		internal bool Entered { get; set; }

		public virtual void Init(FsmState state)
		{
			State = state;
			Fsm = state != null ? state.Fsm : null;
		}

		public virtual void Awake()
		{
		}

		public virtual void Reset()
		{
		}

		public virtual void OnEnter()
		{
		}

		public virtual void OnUpdate()
		{
		}

		public virtual void OnLateUpdate()
		{
		}

		public virtual void OnExit()
		{
		}

		/// <summary>
		/// Marks the action done; when it is the last of its active state to finish, the state
		/// sends FINISHED. Outside its active state it only sets the flag.
		/// </summary>
		public void Finish()
		{
			Finished = true;
			if (Fsm != null)
			{
				Fsm.ActionFinished(this);
			}
		}
	}
}
