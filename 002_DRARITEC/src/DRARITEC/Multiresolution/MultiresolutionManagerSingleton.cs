/*
 * Lazily creates one shared MultiresolutionManager on first access. The new instance has no data
 * until Init is called on it.
 */
using UnityEngine;

namespace DRARITEC.Multiresolution {
	public class MultiresolutionManagerSingleton : MultiresolutionManager {
		private static MultiresolutionManagerSingleton _instance;

		public MultiresolutionManagerSingleton() {

		}

		public static MultiresolutionManagerSingleton Instance {
			get {
				if(_instance == null) {
					_instance = new MultiresolutionManagerSingleton();
				}
				return _instance;
			}
		}
	}
}
