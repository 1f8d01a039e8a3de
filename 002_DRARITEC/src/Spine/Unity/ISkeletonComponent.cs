/*
 * Exposes a Skeleton and its SkeletonDataAsset, both read-only.
 */
using UnityEngine;

namespace Spine.Unity {
	public interface ISkeletonComponent {
		SkeletonDataAsset SkeletonDataAsset { get; }
		Skeleton Skeleton { get; }
	}
}
