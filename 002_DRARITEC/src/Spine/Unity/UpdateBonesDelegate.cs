/*
 * Callback type used by ISkeletonAnimation's three update events; it receives an
 * ISkeletonAnimation.
 */
namespace Spine.Unity {
	public delegate void UpdateBonesDelegate (ISkeletonAnimation animatedSkeletonComponent);
}
