/*
 * On start, swaps the attachment in one slot of this object's Spine skeleton for one looked up by
 * path.
 */
using UnityEngine;
using Spine.Unity;

public class Chimera : MonoBehaviour {
	public SkeletonDataAsset skeletonDataSource;
	[SpineAttachment(false, true, false, "", "skeletonDataSource")]
	public string attachmentPath;
	[SpineSlot]
	public string targetSlot;
	 
	void Start () {
		var skeletonRenderer = GetComponent<SkeletonRenderer>();
		// The path is resolved against skeletonDataSource, which may differ from the rendered
		// skeleton's own data.
		skeletonRenderer.skeleton.FindSlot(targetSlot).Attachment = SpineAttachment.GetAttachment(attachmentPath, skeletonDataSource);
	}
}
