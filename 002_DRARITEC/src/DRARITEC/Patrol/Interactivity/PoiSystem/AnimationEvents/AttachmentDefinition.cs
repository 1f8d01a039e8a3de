/*
 * Names an effect attachment and the mount it is added to.
 */
namespace DRARITEC.Patrol.Interactivity.PoiSystem.AnimationEvents
{
	using global::System;

	[Serializable]
	public class AttachmentDefinition
	{
		public string AttachmentName;
		public string MountName;
	}
}
