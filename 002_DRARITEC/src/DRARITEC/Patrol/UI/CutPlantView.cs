/*
 * Unity component that passes card display calls to its Card and makes its fade button disable
 * that card.
 */
using System.Collections.Generic;

using DRARITEC.Patrol.Collectables;
using DRARITEC.Patrol.UI.MiniGames;

using NGUI.AtlasGenerator;

using UnityEngine;

namespace DRARITEC.Patrol.UI
{
	public class CutPlantView : MonoBehaviour
	{
		[SerializeField]
		private Card _card;

		[SerializeField]
		private UIButton _fadeButton;

		private void Start()
		{
			// Assigning a new list replaces any click handlers set on the button in the prefab, so
			// DisableCard becomes the only one.
			var fadeEventDelegates = new List<EventDelegate> {new EventDelegate(_card.DisableCard)};
			_fadeButton.onClick = fadeEventDelegates;
		}

		public void ShowCard(AtlasList atlasList, string familiarName, string familiarPicture, CollectableType type,
			int stars)
		{
			_card.ShowCard(atlasList, familiarName, familiarPicture, type, stars);
		}
	}
}
