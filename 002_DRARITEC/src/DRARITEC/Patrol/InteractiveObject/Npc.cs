/*
 * Drives an NPC's animator bool "PlayerHere" from the player's distance. Awake finds an Animator
 * among the children, and Start enables the check only if that animator declares the parameter.
 * Update then sets the bool each frame to whether the character is within _interactionDistance.
 */
namespace DRARITEC.Patrol.InteractiveObject
{
	using global::System.Linq;
	using UnityEngine;
	using global::System.Collections;
	using global::System.Collections.Generic;
	using DRARITEC.Patrol.Interactivity.Character;
	using DRARITEC.Patrol.UI;
	using DRARITEC.Patrol.Data.Models;
	using DRARITEC.Patrol.Data.Definition;

	public class Npc : InteractiveObject
	{
		private const string AnimatorInteractionPropertyName = "PlayerHere";

		/// <summary>
		/// Distance when char might interact
		/// </summary>
		[SerializeField]
		private float _interactionDistance = 3f;

		private Animator _animator;

		private bool _isInteractable = false;
		
		[UnityDI.Dependency]
		public CharacterControl CharacterControl	
		{
			get;
			private set;
		}	

		public override void Awake()
		{
			base.Awake();
			this._animator = base.GetComponentInChildren<Animator>();
		}

		protected override void Start()
		{ 
			base.Start();

			if (this._animator != null)
			{
				this._isInteractable = this.HasParameter();
			}
		}

        private void Update()
        {
			if (this._isInteractable)
			{
				var distance = Vector3.Distance(CharacterControl.CharWorldPosition, transform.position);

				// With the default distance of 3, a player 2.5 units away sets it true and one 3.1
				// units away sets it false.
				this._animator.SetBool(AnimatorInteractionPropertyName, distance <= this._interactionDistance);
			}
        }

		private bool HasParameter()
		{
			return this._animator.parameters.Any(param => param.name == AnimatorInteractionPropertyName);
		}
	}
}
