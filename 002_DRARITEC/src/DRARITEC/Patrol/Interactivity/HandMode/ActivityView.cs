/*
 * Base for hand-mode views that show a charge count in a label, read from the injected items
 * model.
 */
namespace DRARITEC.Patrol.Interactivity.HandMode
{
	using UnityEngine;
	using DRARITEC.Patrol.Data.Models;

	public class ActivityView : UnityDI.SceneObjectBinding.SceneObject 
	{
		[SerializeField]
		protected UILabel _quantity;

		[UnityDI.Dependency]
		public IPlayerItemsModel PlayerItemsModel
		{
			protected get;
			set;
		}
	}
}
