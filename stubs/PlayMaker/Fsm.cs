// Stand-in for PlayMaker: a finite state machine built from its definition (states, actions, transitions, variables) and run frame by frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	/// <summary>
	/// The public fields are the definition, as an FsmTemplate asset or a PlayMakerFSM in a
	/// prefab writes it; the live states, actions and variables are made from it on first use.
	/// </summary>
	[Serializable]
	public class Fsm
	{
		public string name;
		public string startState;
		public List<FsmVariableData> variables = new List<FsmVariableData>();
		public List<FsmStateData> states = new List<FsmStateData>();
		public List<FsmTransitionData> globalTransitions = new List<FsmTransitionData>();

		private FsmVariables _variables;
		private FsmState[] _states;
		private FsmTransition[] _globalTransitions;
		private readonly List<Fsm> _subFsmList = new List<Fsm>();
		private MonoBehaviour _owner;
		private FsmState _activeState;
		private int _entryCount;
		private bool _started;
		private bool _finished;
		private int _switchDepth;
		private const int MaxSwitchDepth = 1000;

		public Fsm()
		{
		}

		/// <summary>
		/// A new machine with the definition of another (its live objects are its own).
		/// </summary>
		public Fsm(Fsm source)
		{
			if (source == null)
			{
				return;
			}
			name = source.name;
			startState = source.startState;
			variables = source.variables;
			states = source.states;
			globalTransitions = source.globalTransitions;
		}

		public MonoBehaviour Owner
		{
			get { return _owner; }
		}

		public FsmVariables Variables
		{
			get
			{
				BuildVariables();
				return _variables;
			}
		}

		public FsmState[] States
		{
			get
			{
				BuildStates();
				return _states;
			}
		}

		public List<Fsm> SubFsmList
		{
			get { return _subFsmList; }
		}

		public FsmState ActiveState
		{
			get { return _activeState; }
		}

		public string ActiveStateName
		{
			get { return _activeState != null ? _activeState.Name : string.Empty; }
		}

		/// <summary>
		/// True once a state with no transitions has finished all its actions: nothing can move
		/// the machine any more.
		/// </summary>
		public bool Finished
		{
			get { return _finished; }
		}

		public FsmString GetFsmString(string variableName)
		{
			return Variables.GetFsmString(variableName);
		}

		public FsmBool GetFsmBool(string variableName)
		{
			return Variables.GetFsmBool(variableName);
		}

		public FsmArray GetFsmArray(string variableName)
		{
			return Variables.GetFsmArray(variableName);
		}

		public FsmState GetState(string stateName)
		{
			foreach (FsmState state in States)
			{
				if (state.Name == stateName)
				{
					return state;
				}
			}
			return null;
		}

		/// <summary>
		/// Builds the live objects for the owner and wakes every action.
		/// </summary>
		public void Init(MonoBehaviour owner)
		{
			_owner = owner;
			foreach (FsmState state in States)
			{
				foreach (FsmStateAction action in state.Actions)
				{
					action.Awake();
				}
			}
		}

		/// <summary>
		/// Enters the start state (the first state when none is named).
		/// </summary>
		public void Start()
		{
			if (_started)
			{
				return;
			}
			_started = true;
			_finished = false;
			FsmState first = !string.IsNullOrEmpty(startState) ? GetState(startState) : null;
			if (first == null && States.Length > 0)
			{
				if (!string.IsNullOrEmpty(startState))
				{
					Debug.LogWarning("FSM " + name + " has no start state " + startState);
				}
				first = States[0];
			}
			if (first == null)
			{
				_finished = true;
				return;
			}
			EnterState(first);
		}

		/// <summary>
		/// Leaves the active state (its actions get OnExit) and stays in no state.
		/// </summary>
		public void Stop()
		{
			if (_activeState != null && _activeState.IsActive)
			{
				ExitState(_activeState);
			}
			_activeState = null;
			_entryCount++;
		}

		public void Update()
		{
			StepActions(action => action.OnUpdate());
		}

		public void LateUpdate()
		{
			StepActions(action => action.OnLateUpdate());
		}

		// Steps the active state's unfinished actions, until one of them leaves the state.
		void StepActions(Action<FsmStateAction> step)
		{
			FsmState state = _activeState;
			if (state == null || !state.IsActive || state.IsEntering)
			{
				return;
			}
			int entry = _entryCount;
			foreach (FsmStateAction action in state.Actions)
			{
				if (action.Enabled && action.Entered && !action.Finished)
				{
					step(action);
					if (entry != _entryCount)
					{
						return;
					}
				}
			}
		}

		/// <summary>
		/// Leaves the active state and enters the named one at once. An unknown name is logged
		/// and ignored.
		/// </summary>
		public void SetState(string stateName)
		{
			FsmState target = GetState(stateName);
			if (target == null)
			{
				Debug.LogWarning("FSM " + name + " has no state " + stateName);
				return;
			}
			_started = true;
			SwitchTo(target);
		}

		/// <summary>
		/// Follows the active state's transition on this event, else a global one; with neither,
		/// the event is ignored.
		/// </summary>
		public void Event(string eventName)
		{
			FsmState state = _activeState;
			if (state == null || !state.IsActive || string.IsNullOrEmpty(eventName))
			{
				return;
			}
			FsmState target = FindTarget(state.Transitions, eventName);
			if (target == null)
			{
				BuildStates();
				target = FindTarget(_globalTransitions, eventName);
			}
			if (target != null)
			{
				SwitchTo(target);
			}
			else if (eventName == FsmEvent.FinishedName && state.Transitions.Length == 0)
			{
				_finished = true;
			}
		}

		internal void ActionFinished(FsmStateAction action)
		{
			FsmState state = action.State;
			if (state == null || state != _activeState || !state.IsActive || state.IsEntering)
			{
				return;
			}
			CheckStateFinished(state);
		}

		private void CheckStateFinished(FsmState state)
		{
			if (state.FinishedSent || !state.AllActionsFinished())
			{
				return;
			}
			state.FinishedSent = true;
			Event(FsmEvent.FinishedName);
		}

		private FsmState FindTarget(FsmTransition[] transitions, string eventName)
		{
			foreach (FsmTransition transition in transitions)
			{
				if (transition.EventName != eventName)
				{
					continue;
				}
				FsmState target = GetState(transition.ToState);
				if (target == null)
				{
					Debug.LogWarning("FSM " + name + ": transition " + eventName + " goes to a missing state " + transition.ToState);
				}
				return target;
			}
			return null;
		}

		private void SwitchTo(FsmState target)
		{
			// States that finish at once follow each other inside one call; a cycle of them
			// would never return.
			if (_switchDepth >= MaxSwitchDepth)
			{
				Debug.LogError("FSM " + name + ": too many state changes in one go, stopped before " + target.Name);
				return;
			}
			_switchDepth++;
			try
			{
				if (_activeState != null && _activeState.IsActive)
				{
					ExitState(_activeState);
				}
				EnterState(target);
			}
			finally
			{
				_switchDepth--;
			}
		}

		private void EnterState(FsmState state)
		{
			_activeState = state;
			int entry = ++_entryCount;
			foreach (FsmStateAction action in state.Actions)
			{
				action.Finished = false;
				action.Entered = false;
			}
			state.FinishedSent = false;
			state.IsActive = true;
			state.IsEntering = true;
			foreach (FsmStateAction action in state.Actions)
			{
				if (!action.Enabled)
				{
					continue;
				}
				action.Entered = true;
				action.OnEnter();
				// An action that moved the machine elsewhere ends this entry.
				if (entry != _entryCount)
				{
					return;
				}
			}
			state.IsEntering = false;
			CheckStateFinished(state);
		}

		private void ExitState(FsmState state)
		{
			state.IsActive = false;
			state.IsEntering = false;
			_entryCount++;
			foreach (FsmStateAction action in state.Actions)
			{
				if (action.Entered)
				{
					action.Entered = false;
					action.OnExit();
				}
			}
		}

		private void BuildVariables()
		{
			if (_variables != null)
			{
				return;
			}
			_variables = new FsmVariables();
			if (variables == null)
			{
				return;
			}
			foreach (FsmVariableData data in variables)
			{
				NamedVariable variable = FsmDefinitionReader.CreateVariable(data);
				if (variable != null)
				{
					_variables.Add(variable);
				}
			}
		}

		private void BuildStates()
		{
			if (_states != null)
			{
				return;
			}
			BuildVariables();
			var built = new List<FsmState>();
			_states = new FsmState[0];
			_globalTransitions = FsmDefinitionReader.CreateTransitions(globalTransitions);
			if (states != null)
			{
				foreach (FsmStateData data in states)
				{
					if (data != null)
					{
						built.Add(FsmDefinitionReader.CreateState(this, data));
					}
				}
			}
			_states = built.ToArray();
		}
	}
}
