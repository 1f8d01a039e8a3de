/*
 * Routes the cancel, back and fader buttons to one close event and the join button to a join
 * event.
 */
using System;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
	public class AuthorizeVkView : MonoBehaviour
	{

		[SerializeField] private UIButton _cancelButton;
		[SerializeField] private UIButton _backButton;
		[SerializeField] private UIButton _faderButton;
		[SerializeField] private UIButton _joinButton;

		/// <summary>
		/// Empty default handlers let the click lambdas raise these events with no subscriber and
		/// no null check.
		/// </summary>
		public event Action CloseButtonClicked = delegate { };
		public event Action JoinButtonClicked = delegate { };

		public void Start()
		{
			_cancelButton.onClick.Add(new EventDelegate(() => CloseButtonClicked()));
			_faderButton.onClick.Add(new EventDelegate(() => CloseButtonClicked()));
			_backButton.onClick.Add(new EventDelegate(() => CloseButtonClicked()));

			_joinButton.onClick.Add(new EventDelegate(() => JoinButtonClicked()));
		}
	}
}
