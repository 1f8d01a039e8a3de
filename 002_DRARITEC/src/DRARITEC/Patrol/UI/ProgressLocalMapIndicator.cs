/*
 * Shows progress as a label, either the count or count/total, and as a fill amount of
 * alreadyExists/needTo. Either widget may be left unassigned.
 */
using DRARITEC.Patrol.Data.Definition;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
	[global::System.Obsolete]
	public class ProgressLocalMapIndicator : MonoBehaviour
	{
		[SerializeField]
		private UILabel Text;

		[SerializeField]
		private UISprite Image;

		public LocationUpgradeID LocationUpgradeID;
		
		public void SetData(float needTo, float alreadyExists, bool withSlash)
		{
			if (this.Text != null)
				this.Text.text = withSlash ? alreadyExists + "/" + needTo : alreadyExists.ToString();

			// For example, 3 of 4 fills to 0.75.
			if (this.Image != null)
				this.Image.fillAmount = alreadyExists / needTo;
		}
	}
}
