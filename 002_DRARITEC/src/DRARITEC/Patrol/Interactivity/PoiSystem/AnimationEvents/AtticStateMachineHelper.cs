/*
 * Ties a sub-state machine's entry and exit to an attic character's current point of interest. On
 * entry it marks the point entered and adds the configured effect attachments. On exit it leaves
 * the point, applies its exit adjustment, stops the attachments and moves the character on to its
 * next point.
 */
using DRARITEC.Animation;
using DRARITEC.Patrol.Interactivity.Attic;
using DRARITEC.Patrol.Interactivity.PoiSystem.AnimationEvents;
using DRARITEC.Patrol.Interactivity.Attic.PoiSystem.PoiActions;
using DRARITEC.Patrol.Interactivity.Attic.PoiSystem;
using UnityEngine;

namespace DRARITEC.Patrol.Interactivity.PoiSystem.AnimationEvents
{
	public class AtticStateMachineHelper : StateMachineBehaviour
	{
		[SerializeField]
		private AttachmentDefinition[] _attachments;

		public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
		{
			var agent = animator.GetComponentInParent<CharacterAtticAI>();
			if (agent != null)
			{
				var poi = agent.CurrentPoi;
				if (poi != null)
				{
					poi.Enter();
				}
				// The effect container is looked up under the animator, not under the AI.
				var container = animator.GetComponentInChildren<FXContainer>();
	            if (container != null)
	            {
	                foreach (var attachment in this._attachments)
	                {
	                    container.AddAttachment(attachment.AttachmentName, attachment.MountName);
	                }
	            }
			}
		}

		public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
		{
			var poi = animator.GetComponentInParent<CharacterAtticAI>().CurrentPoi;
			if (poi != null)
			{
				poi.Leave();
			}

			var characterAtticAgent = animator.GetComponent<CharacterAtticAgent>();
			if (characterAtticAgent != null && poi != null)
			{
				var poiAdjustment = poi.GetComponent<AtticCharacterAdjustment>();

				if (poiAdjustment != null) 
				{
					poiAdjustment.AdjustOnExit(characterAtticAgent);
				}
			}

			var container = animator.GetComponentInChildren<FXContainer>();
	        if (container != null)
	        {
	            // Each attachment added on entry is stopped here by the same name.
	            foreach (var attachment in this._attachments)
	            {
	                container.Stop(attachment.AttachmentName);
	            }
	        }

			// NextPoi runs last because it replaces CurrentPoi, and Leave and the exit adjustment
			// must act on the point being left.
			animator.GetComponentInParent<CharacterAtticAI>().NextPoi();
		}
	}
}
