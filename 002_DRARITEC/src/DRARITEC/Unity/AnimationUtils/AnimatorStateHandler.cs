/*
 * Tracks the active state of each Unity Animator layer and calls enter, leave, per-tick, timed and
 * tag-matched callbacks as those states change. Handlers are registered against full-path strings,
 * hashed with Animator.StringToHash into the shared _states table. Each Update builds, for every
 * layer, the current state plus the next state if a transition is under way. It compares that set
 * with the previous tick's set in _lastStates, fires leave handlers and then enter handlers, and
 * raises OnTransitionBegin when anything entered. It then updates each active state. When speed
 * curves are given, the animator speed also follows those states.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Unity.AnimationUtils
{
	using StateList = List<AnimatorState>;
	
	public class AnimatorStateHandler
	{
		private readonly Animator _animator;
		
		/// <summary>
		/// Keyed by full-path hash, so the same record is found both by registration calls and by
		/// the animator's reported fullPathHash.
		/// </summary>
		private readonly Dictionary<int, AnimatorState> _states = new Dictionary<int, AnimatorState>();
		private readonly Dictionary<string, bool> _flags = new Dictionary<string, bool>();
		
		private readonly List<TaggedHandler> _taggedEnterHandlers = new List<TaggedHandler>();
		private readonly List<TaggedHandler> _taggedLeaveHandlers = new List<TaggedHandler>();
		
		private readonly bool _updateSpeedFromCurves;
		private event Action<Animator, int> onTransitionBegin;
		
		/// <summary>
		/// The states active on each layer at the end of the previous Update, replaced by a new
		/// list every tick.
		/// </summary>
		private Dictionary<int, StateList> _lastStates = new Dictionary<int, StateList>();
		
		public AnimatorStateHandler(Animator animator, List<SpeedCurveParameters> curves = null)
		{
			_animator = animator;
			if (curves != null)
			{
				// Each AnimationName must hash to the animator's fullPathHash for its curve to
				// apply; a duplicate name makes Dictionary.Add throw.
				curves.ForEach(c => _states.Add(Animator.StringToHash(c.AnimationName), new AnimatorState(c.AnimationName, c.Curve)));
				_updateSpeedFromCurves = true;
			}
		}

		public event Action<Animator, int> OnTransitionBegin
		{
			add
			{
				onTransitionBegin += value;
			}
			remove
			{
				onTransitionBegin -= value;
			}
		}

		public Animator Animator
		{
			get
			{
				return _animator;
			}
		}

		public bool this[string flagName]
		{
			get
			{
				bool flagValue;
				// An unset flag reads as false, and reads come from this local cache rather than
				// from the animator.
				return _flags.TryGetValue(flagName, out flagValue) && flagValue;
			}
			set
			{
				_flags[flagName] = value;
				// The cache and the animator parameter are written together, so a change made
				// directly on the animator is not seen by the getter.
				_animator.SetBool(flagName, value);
			}
		}

		public void AddTaggedEnterHandler(string tag, Action handler)
		{
			_taggedEnterHandlers.Add(new TaggedHandler(tag, handler));
		}

		public void AddTaggedLeaveHandler(string tag, Action handler)
		{
			_taggedLeaveHandlers.Add(new TaggedHandler(tag, handler));
		}

		public void AddHandlerEveryTick(string fullPath, Action handler)
		{
			int fullPathHash = Animator.StringToHash(fullPath);
			
			// The record is created up front, so handlers can be registered before the state has
			// ever played.
			if (!_states.ContainsKey(fullPathHash))
			{
				_states.Add(fullPathHash, new AnimatorState(fullPath));
			}
			
			_states[fullPathHash].AddHandlerEveryTick(handler);
		}

		public void AddEnterHandler(string fullPath, Action handler)
		{
			int fullPathHash = Animator.StringToHash(fullPath);
			
			if (!_states.ContainsKey(fullPathHash))
			{
				_states.Add(fullPathHash, new AnimatorState(fullPath));
			}
			
			_states[fullPathHash].AddEnterHandler(handler);
		}
		
		public void AddLeaveHandler(string fullPath, Action handler)
		{
			int fullPathHash = Animator.StringToHash(fullPath);
			
			if (!_states.ContainsKey(fullPathHash))
			{
				_states.Add(fullPathHash, new AnimatorState(fullPath));
			}
			
			_states[fullPathHash].AddLeaveHandler(handler);
		}

		public void AddHandler(string fullPath, Action handler, float normalizedTime)
		{
			int fullPathHash = Animator.StringToHash(fullPath);
			
			if (!_states.ContainsKey(fullPathHash))
			{
				_states.Add(fullPathHash, new AnimatorState(fullPath));
			}
			
			_states[fullPathHash].AddHandler(normalizedTime, handler);
		}

		public bool HasHandler(string fullPath, Action handler)
		{
			int fullPathHash = Animator.StringToHash(fullPath);
			
			AnimatorState animatorState;
			// Returns false for an unknown path without creating a record.
			if (!_states.TryGetValue(fullPathHash, out animatorState))
			{
				return false;
			}
			
			return animatorState.HasHandler(handler);
		}

		public void RemoveHandler(string fullPath, Action handler)
		{
			int fullPathHash = Animator.StringToHash(fullPath);
			
			// Indexes directly, so a path that was never registered or played throws
			// KeyNotFoundException.
			_states[fullPathHash].RemoveHandler(handler);
		}

		public void RemoveEnterHandler(string fullPath, Action handler)
		{
			int fullPathHash = Animator.StringToHash(fullPath);
			
			_states[fullPathHash].RemoveEnterHandler(handler);
		}
		
		public void RemoveLeaveHandler(string fullPath, Action handler)
		{
			int fullPathHash = Animator.StringToHash(fullPath);
			
			_states[fullPathHash].RemoveLeaveHandler(handler);
		}

		public void Update()
		{
			for (int layer = 0; layer < _animator.layerCount; ++layer)
			{
				var current = GetCurrentAnimatorState(layer);
				// This is null outside a transition, and also when the target state has no record
				// yet. Such a state fires no events until it becomes current.
				var next = GetNextAnimatorState(layer);
				
				var states = new StateList(2) { current };
				if (next != null)
				{
					states.Add(next);
					// While blending, speed follows the state being entered.
					UpdateSpeed(next);
				}
				else
				{
					UpdateSpeed(current);
				}
				
				if (!_lastStates.ContainsKey(layer)) { _lastStates[layer] = new StateList(0); }
				
				// Leave runs before enter. For each state no longer active, its tagged leave
				// handlers run before its own Leave.
				for (int i = 0; i < _lastStates[layer].Count; ++i)
				{
					var state = _lastStates[layer][i];
					if (states.Contains(state))
					{
						continue;
					}
					
					for (int j = 0; j < _taggedLeaveHandlers.Count; ++j)
					{
						if (_taggedLeaveHandlers[j].TagHash != state.TagHash)
						{
							continue;
						}
						
						_taggedLeaveHandlers[j].Handler();
					}
					
					state.Leave();
				}
				
				var enter = false;
				// Example: the layer was in A and now blends A to B, so states is {A,B} and last
				// is {A}. B enters and OnTransitionBegin fires. When the blend ends, states is {B}
				// and last is {A,B}. A leaves, nothing enters, and no event is raised.
				for (int i = 0; i < states.Count; ++i)
				{
					var state = states[i];
					if (_lastStates[layer].Contains(state))
					{
						continue;
					}
					
					for (int j = 0; j < _taggedEnterHandlers.Count; ++j)
					{
						if (_taggedEnterHandlers[j].TagHash != state.TagHash)
						{
							continue;
						}
						
						_taggedEnterHandlers[j].Handler();
					}
					
					state.Enter();
					
					enter = true;
				}
				
				// Raised at most once per layer per tick, however many states entered.
				if (enter && onTransitionBegin != null)
				{
					onTransitionBegin(_animator, layer);	
				}
				
				for (int i = 0; i < states.Count; ++i)
				{
					var state = states[i];
					state.Update();
				}
				
				_lastStates[layer] = states;
			}
		}
		
		private AnimatorState GetCurrentAnimatorState(int layer)
		{
			var animatorStateInfo = _animator.GetCurrentAnimatorStateInfo(layer);
			
			AnimatorState animatorState;
			if (_states.TryGetValue(animatorStateInfo.fullPathHash, out animatorState))
			{
				animatorState.AnimatorStateInfo = animatorStateInfo;
				animatorState.TagHash = animatorStateInfo.tagHash;
				return animatorState;
			}
			
			// An unregistered current state still gets a record, so its leave and enter can be
			// tracked on later ticks.
			var newAnimatorState = new AnimatorState(animatorStateInfo);
			_states.Add(animatorStateInfo.fullPathHash, newAnimatorState);
			return newAnimatorState;
		}

		private AnimatorState GetNextAnimatorState(int layer)
		{
			if (!_animator.IsInTransition(layer))
			{
				return null;
			}

			var animatorStateInfo = _animator.GetNextAnimatorStateInfo(layer);
			
			AnimatorState animatorState;
			if (_states.TryGetValue(animatorStateInfo.fullPathHash, out animatorState))
			{
				animatorState.AnimatorStateInfo = animatorStateInfo;
				animatorState.TagHash = animatorStateInfo.tagHash;
				return animatorState;
			}
			
			return null;
		}
		
		private void UpdateSpeed(AnimatorState state)
		{
			// Without curves the animator's speed is left untouched.
			if (_updateSpeedFromCurves)
			{
				_animator.speed = state.Speed;
			}
		}

		/// <summary>
		/// The tag is hashed once at registration, so each tick compares integers against tagHash.
		/// </summary>
		private class TaggedHandler
		{
			public TaggedHandler(string tag, Action handler)
			{
				this.Handler = handler;
				this.TagHash = Animator.StringToHash(tag);
			}
			
			public int TagHash
			{
				get;
				private set;
			}

			public Action Handler
			{
				get;
				private set;
			}
		}
	}
}
