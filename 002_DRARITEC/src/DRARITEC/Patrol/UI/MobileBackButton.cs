/*
 * Adds a click handler to the required UIButton that calls ClickBackPanel on the nearest MobileTab
 * among its parents, found at click time.
 */
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
	[RequireComponent(typeof(UIButton))]
	public class MobileBackButton : MonoBehaviour
	{
		public void Awake()
		{
			GetComponent<UIButton>().onClick.Add(new EventDelegate(OnBackButtonClicked));
		}

		private void OnBackButtonClicked()
		{
			GetComponentInParent<MobileTab>().ClickBackPanel();
		}
	}
}
