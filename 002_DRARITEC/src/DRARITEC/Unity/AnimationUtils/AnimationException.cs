/*
 * An Exception subclass whose three constructors pass straight to the matching base constructors.
 */
using System;

namespace DRARITEC.Unity.AnimationUtils {
	public class AnimationException : Exception {
		public AnimationException() : base() {
		}

		public AnimationException(string message) : base(message) {
		}

		public AnimationException(string message, Exception innerException) : base(message, innerException) {
		}
	}
}
