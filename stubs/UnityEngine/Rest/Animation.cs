// Stand-in for the Unity engine: Animator, legacy Animation and their state types. Nothing is animated:
// the objects keep their parameters and current state, and a played state runs from 0 to 1 in normalized
// time over one second of game time (clips have no length here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public enum AnimatorControllerParameterType
	{
		Float = 1,
		Int = 3,
		Bool = 4
	}

	public class AnimatorControllerParameter
	{
		public string name { get; set; }
		public AnimatorControllerParameterType type { get; set; }
	}

	public struct AnimatorStateInfo
	{
		internal int fullPath;
		internal int shortName;
		internal int tag;
		internal float time;
		internal float stateLength;
		internal float stateSpeed;
		internal bool looping;

		public int fullPathHash { get { return fullPath; } }
		public int tagHash { get { return tag; } }
		public float normalizedTime { get { return time; } }
		public bool loop { get { return looping; } }

		public bool IsName(string name)
		{
			int h = Animator.StringToHash(name);
			return h == fullPath || h == shortName;
		}
	}

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
		public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
	}

	public class Animator : Behaviour
	{
		class LayerState
		{
			public int fullPath;
			public int shortName;
			public float startTime;
		}

		readonly Dictionary<int, object> values = new Dictionary<int, object>();
		readonly Dictionary<int, AnimatorControllerParameter> known = new Dictionary<int, AnimatorControllerParameter>();
		readonly List<LayerState> layers = new List<LayerState> { new LayerState() };

		public float speed { get; set; } = 1f;
		public int layerCount { get { return layers.Count; } }
		/// <summary>
		/// The setter ignores the value, so setting rootPosition moves nothing, unlike Unity, where
		/// setting it moves the animated root.
		/// </summary>
		public Vector3 rootPosition { get { return transform != null ? transform.position : Vector3.zero; } set { } }
		public Quaternion rootRotation { get { return transform != null ? transform.rotation : Quaternion.identity; } set { } }
		/// <summary>
		/// Always zero in this stub, unlike Unity, which reports the velocity of the avatar from
		/// the last evaluated frame.
		/// </summary>
		public Vector3 velocity { get { return Vector3.zero; } }

		// The parameters the game has set so far (the controller asset itself is not loaded).
		public AnimatorControllerParameter[] parameters
		{
			get { return new List<AnimatorControllerParameter>(known.Values).ToArray(); }
		}

		// A CRC-32 of the name, so that the same name always gives the same id.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			}
			return (int)(crc ^ 0xFFFFFFFF);
		}

		void Remember(string name, AnimatorControllerParameterType type)
		{
			int id = StringToHash(name);
			if (!known.ContainsKey(id))
			{
				known[id] = new AnimatorControllerParameter { name = name, type = type };
			}
		}

		T Get<T>(int id)
		{
			object v;
			return values.TryGetValue(id, out v) && v is T ? (T)v : default(T);
		}

		public void SetFloat(string name, float value) { Remember(name, AnimatorControllerParameterType.Float); values[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { values[id] = value; }

		public void SetInteger(string name, int value) { Remember(name, AnimatorControllerParameterType.Int); values[StringToHash(name)] = value; }
		public int GetInteger(string name) { return Get<int>(StringToHash(name)); }

		public void SetBool(string name, bool value) { Remember(name, AnimatorControllerParameterType.Bool); values[StringToHash(name)] = value; }

		LayerState Layer(int layer)
		{
			while (layers.Count <= layer)
			{
				layers.Add(new LayerState());
			}
			return layers[Math.Max(0, layer)];
		}

		public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			Enter(layer, stateNameHash, stateNameHash, normalizedTime);
		}

		void Enter(int layer, int full, int shortName, float normalizedTime)
		{
			LayerState s = Layer(layer < 0 ? 0 : layer);
			s.fullPath = full;
			s.shortName = shortName;
			float rate = speed <= 0f ? 1f : speed;
			s.startTime = Time.time - Mathf.Max(0f, normalizedTime) / rate;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			LayerState s = Layer(layerIndex);
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.fullPath = s.fullPath;
			info.shortName = s.shortName;
			info.stateLength = 1f;
			info.stateSpeed = 1f;
			info.time = s.fullPath == 0 ? 0f : Math.Max(0f, (Time.time - s.startTime) * speed);
			return info;
		}

		/// <summary>
		/// Always an empty state in this stub, and IsInTransition is always false, unlike Unity,
		/// which reports the state being blended toward during a transition.
		/// </summary>
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo();
		}

		public bool IsInTransition(int layerIndex) { return false; }
	}

	public class AnimationClip : Object
	{
		/// <summary>
		/// A plain settable value defaulting to one second, unlike Unity, where length is read-only
		/// and comes from the clip's keys.
		/// </summary>
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState
	{
		internal float playStart;

		public string name { get; set; }
		public AnimationClip clip { get; set; }
		public bool enabled { get; set; }
		public float weight { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip != null ? clip.length : 1f; } }

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		bool Loops { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || (clip != null && (clip.wrapMode == WrapMode.Loop || clip.wrapMode == WrapMode.PingPong)); } }

		internal void Start()
		{
			float rate = Math.Abs(speed) < 1e-6f ? 1f : Math.Abs(speed);
			playStart = Time.time - time / rate;
			enabled = true;
			weight = 1f;
		}

		// A state that does not loop stops by itself once its clip has run to the end.
		internal bool Running
		{
			get
			{
				if (!enabled)
				{
					return false;
				}
				if (!Loops && (Time.time - playStart) * Math.Abs(speed) >= length)
				{
					enabled = false;
					time = 0f;
					return false;
				}
				return true;
			}
		}
	}

	// Legacy animation component: keeps a state per clip; a played state runs for its clip's length (one second
// when the clip is unknown) unless it loops; nothing moves.
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }

		public bool isPlaying
		{
			get
			{
				bool any = false;
				foreach (AnimationState s in states)
				{
					any |= s.Running;
				}
				return any;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states)
				{
					if (s.name == name)
					{
						return s;
					}
				}
				return null;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			states.Add(new AnimationState { name = newName, clip = clip, wrapMode = wrapMode });
		}

		public void RemoveClip(string clipName)
		{
			states.RemoveAll(s => s.name == clipName);
		}

		public bool Play()
		{
			if (clip == null)
			{
				return false;
			}
			if (this[clip.name] == null)
			{
				AddClip(clip, clip.name);
			}
			return Play(clip.name);
		}

		public bool Play(string animation)
		{
			AnimationState target = this[animation];
			if (target == null)
			{
				return false;
			}
			foreach (AnimationState s in states)
			{
				if (s != target)
				{
					s.enabled = false;
				}
			}
			target.Start();
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in states)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, which samples the current states and applies
		/// the result to the object.
		/// </summary>
		public void Sample()
		{
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(states).GetEnumerator();
		}
	}
}
