/*
 * Shows a localized message in a window that can be turned on and off, and turns an OK button
 * click into the OnOkPressed event.
 */
using System;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace Assets.Scripts.UI.MentorMouse
{
	public class MentorView : SceneObject, IDependent
	{
		[SerializeField] private GameObject _window;
		[SerializeField] private UILabel _textlabel;
		[SerializeField] private UIButton _okButton;

		/// <summary>
		/// Starts with an empty handler so it can be raised without a null check.
		/// </summary>
		public event Action OnOkPressed = () => { };

		public void ShowAlert(string message)
		{
			message = Localization.Get(message);
			_window.SetActive(true);
			_textlabel.text = message;
		}

		public void HideView()
		{
			_window.SetActive(false);
		}


		public void OnInjected()
		{
			this._okButton.onClick.Add(new EventDelegate(OnClick));
		}

		private void OnClick()
		{
			OnOkPressed();
		}
	}
}
