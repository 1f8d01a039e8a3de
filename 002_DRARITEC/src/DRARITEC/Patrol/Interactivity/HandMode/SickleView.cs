/*
 * Shows the sickle charge count once, when the view starts.
 */
namespace DRARITEC.Patrol.Interactivity.HandMode
{
	using UnityEngine;

	public class SickleView : ActivityView 
	{	
		public void Start()
		{
			_quantity.text = PlayerItemsModel.GetSickleChargesCount.ToString();
		}
	}
}
