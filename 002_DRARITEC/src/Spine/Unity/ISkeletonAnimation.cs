using UnityEngine;
using UnityEngine.Events;

namespace Spine.Unity {
	// This interface is provided so you can implement additional components
	// outside of spine-unity runtimes that ultilizes things like Bone Followers,
	// Skeleton Graphic, and Skeleton Utility.
	//
	// Implementing the listed members allow these components to work with the altered component.
	public interface ISkeletonAnimation {
		/// <summary>
		/// Three bone-update hooks. Each hook passes the component itself to its handlers.
		/// </summary>
		event UpdateBonesDelegate UpdateLocal;
		event UpdateBonesDelegate UpdateWorld;
		event UpdateBonesDelegate UpdateComplete;
		void LateUpdate ();
		Skeleton Skeleton { get; }
	}
}
