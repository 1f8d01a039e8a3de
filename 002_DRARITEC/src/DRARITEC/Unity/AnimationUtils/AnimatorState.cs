/*
 * Tracks one Animator state by its full-path hash and fires registered callbacks as its normalized
 * time advances. The caller sets AnimatorStateInfo each frame and calls Update, and calls Enter
 * and Leave on transitions. Update compares the previous normalized time with the current one. It
 * fires every-tick handlers on each call, plus timed handlers whose time falls in the half-open
 * window [previous, current). For looping states the window wraps across cycle boundaries.
 * Equality and hashing use only FullPathHash, so a state built from a path and one built from
 * runtime info compare equal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Unity.AnimationUtils {
	public class AnimatorState {
		/// <summary>
		/// A negative NormalizedTime marks a handler that fires on every update, not at a set time.
		/// </summary>
		class Entry {
			public Entry(Action handler) {
				this.NormalizedTime = -1.0f;
				this.Handler = handler;
			}
			public Entry(Action handler, float time) {
				this.NormalizedTime = time;
				this.Handler = handler;
			}

			public Action Handler {
				get;
				private set;
			}
			public float NormalizedTime {
				get;
				private set;
			}
		}

		private readonly List<Entry> _entries = new List<Entry>();
		private readonly List<Action> _enterHandlers = new List<Action>();
		private readonly List<Action> _leaveHandlers = new List<Action>();

		public AnimatorState(string fullPath, AnimationCurve curve = null) {
			this.FullPath = fullPath;
			this.SpeedCurve = curve;
			this.FullPathHash = Animator.StringToHash(fullPath);

			// -1 stands for no known tag until the setter is used.
			this.TagHash = -1;
		}

		/// <summary>
		/// Built from runtime state info. The path is unknown and there is no speed curve, so Speed
		/// is 1, the animator's normal speed.
		/// </summary>
		public AnimatorState(AnimatorStateInfo stateInfo) {
			this.FullPath = "[UNKNOWN]";
			this.SpeedCurve = null;
			this.TagHash = stateInfo.tagHash;
			this.FullPathHash = stateInfo.fullPathHash;
		}

		public string FullPath {
			get;
			private set;
		}

		public int FullPathHash {
			get;
			private set;
		}

		public int TagHash {
			get;
			set;
		}

		public float LastUpdateTime {
			get;
			private set;
		}

		public AnimatorStateInfo AnimatorStateInfo {
			get;
			set;
		}

		public AnimationCurve SpeedCurve {
			get;
			private set;
		}

		public float Speed {
			get {
				// The curve is sampled at the current normalized time, which in a looping state
				// can be above 1. Without a curve the speed is 1.
				return this.SpeedCurve == null ? 1.0f : this.SpeedCurve.Evaluate(this.AnimatorStateInfo.normalizedTime);
			}
		}

		public void AddHandlerEveryTick(Action handler) {
			this._entries.Add(new Entry(handler));
		}

		public void AddEnterHandler(Action handler) {
			this._enterHandlers.Add(handler);
		}

		public void AddLeaveHandler(Action handler) {
			this._leaveHandlers.Add(handler);
		}

		public void AddHandler(float time, Action handler) {
			this._entries.Add(new Entry(handler, time));
		}

		/// <summary>
		/// Only timed and every-tick entries are searched; enter and leave handlers are not
		/// checked.
		/// </summary>
		public bool HasHandler(Action handler) {
			return this._entries.Exists(entry => entry.Handler == handler);
		}

		public void RemoveHandler(Action handler) {
			// Every entry holding this delegate is removed, including duplicates.
			this._entries.RemoveAll(entry => entry.Handler == handler);
		}

		public void RemoveEnterHandler(Action handler) {
			this._enterHandlers.RemoveAll(entry => entry == handler);
		}

		public void RemoveLeaveHandler(Action handler) {
			this._leaveHandlers.RemoveAll(entry => entry == handler);
		}

		public void Enter() {
			foreach(var entry in this._enterHandlers) {
				entry.Invoke();
			}
		}

		public void Update() {
			var stateInfo = this.AnimatorStateInfo;
			if(stateInfo.loop) {
				this.FireStateEvents(this.LastUpdateTime, this.AnimatorStateInfo.normalizedTime);
			} else {
				this.FireStateEventsNoLoop(this.LastUpdateTime, this.AnimatorStateInfo.normalizedTime);
			}
			// The end of this window is stored, so the next update starts where this one stopped.
			this.LastUpdateTime = this.AnimatorStateInfo.normalizedTime;
		}

		public void Leave() {
			foreach(var entry in this._leaveHandlers) {
				entry.Invoke();
			}
			// Resetting to zero makes the next visit to the state start its window at the
			// beginning.
			this.LastUpdateTime = 0.0f;
		}

		private void FireStateEvents(float startTime, float endTime) {
			// A bad window is only logged, and firing still goes ahead.
			if((startTime > endTime) || (startTime < 0.0f) || (endTime < 0.0f)) {
				Debug.LogError("State: " + this.FullPath + ", fullPathHash: " + this.FullPathHash + ". Start time: " + startTime + ", end time: " + endTime);
			}
			// For example, going from 0.8 to 1.3 fires [0.8, 1.0) with every-tick handlers, then
			// timed handlers in [0, 0.3). Going from 2.2 to 3.1 shifts both by 2 and recurses with
			// (0.2, 1.1).
			if(endTime <= 1.0f) {
				this.FireStateEventsNoLoop(startTime, endTime);
			} else {
				if(startTime <= 1.0f) {
					this.FireStateEventsNoLoop(startTime, 1.0f);
					// The timed-only pass keeps every-tick handlers from running twice in one
					// update. Only the fractional part of endTime is used for the wrapped part.
					this.FireTimedStateEvents(0.0f, endTime - (int)endTime);
				} else {
					// endTime is shifted first because both lines subtract the whole part of the
					// original startTime.
					endTime -= (int)startTime;
					startTime -= (int)startTime;
					this.FireStateEvents(startTime, endTime);
				}
			}
		}

		private void FireStateEventsNoLoop(float startTime, float endTime) {
			// The list is copied first, so entries added by a handler wait until the next update.
			var entries = _entries.ToArray();
			for(int i = 0, n = entries.Length; i < n; ++i) {
				var entry = entries[i];
				// Every-tick entries fire whatever the window; timed entries need start <= time <
				// end.
				if(entry.NormalizedTime < 0.0f) {
					entry.Handler();
				} else if((startTime <= entry.NormalizedTime) && (entry.NormalizedTime < endTime)) {
					entry.Handler();
				}
			}
		}

		private void FireTimedStateEvents(float startTime, float endTime) {
			var entries = _entries.ToArray();
			for(int i = 0, n = entries.Length; i < n; ++i) {
				var entry = entries[i];
				if((entry.NormalizedTime >= 0.0f) && (startTime <= entry.NormalizedTime) && (entry.NormalizedTime < endTime)) {
					entry.Handler();
				}
			}
		}

		/// <summary>
		/// Only the hash is compared; FullPath and TagHash play no part.
		/// </summary>
		protected bool Equals(AnimatorState other) {
			return this.FullPathHash == other.FullPathHash;
		}

		public override bool Equals(object obj) {
			if(ReferenceEquals(null, obj)) {
				return false;
			}
			if(ReferenceEquals(this, obj)) {
				return true;
			}
			// The types must match exactly, so a subclass instance never equals a base instance.
			if(obj.GetType() != this.GetType()) {
				return false;
			}
			return this.Equals((AnimatorState)obj);
		}

		public override int GetHashCode() {
			return this.FullPathHash;
		}

		public static bool operator ==(AnimatorState left, AnimatorState right) {
			// object.Equals handles nulls, so two null operands compare equal and a single null
			// compares unequal.
			return object.Equals(left, right);
		}

		public static bool operator !=(AnimatorState left, AnimatorState right) {
			return !object.Equals(left, right);
		}
	}
}
