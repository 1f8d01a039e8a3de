/*
 * When an animator state that carries this behaviour is entered, it finds the attic agent on the
 * animator's object and the AI in its parents, then asks the AI's current point of interest to run
 * its enter adjustment. If any of these pieces is missing, nothing happens.
 */
using UnityEngine;
using DRARITEC.Patrol.Interactivity.Attic;
using DRARITEC.Patrol.Interactivity.Attic.PoiSystem.PoiActions;
using DRARITEC.Patrol.Interactivity.Attic.PoiSystem;

public class AtticPoiOnEnterAdjustment : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		CharacterAtticAgent characterAtticAgent = animator.GetComponent<CharacterAtticAgent>();
		CharacterAtticAI characterAtticAI = animator.GetComponentInParent<CharacterAtticAI>();

		if (characterAtticAI != null)
		{
			PointOfInterest currentPoi = characterAtticAI.CurrentPoi;

			if (characterAtticAgent != null && currentPoi != null)
			{
				var poiAdjustment = currentPoi.GetComponent<AtticCharacterAdjustment>();

				if (poiAdjustment != null) 
				{
					poiAdjustment.AdjustOnEnter(characterAtticAgent);
				}
			}
		}
	}
}
