// Stand-in for the native Android alert dialog plug-in: it logs the alert and keeps it shown until
// the player presses its OK (the host's `ok` command).
using System;
using UnityEngine;

public class AndroidAlertMain
{
	private static AndroidAlertMain _instance;

	public static AndroidAlertMain Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AndroidAlertMain();
			}
			return _instance;
		}
	}

	public event Action OkButtonPressed;

	public bool IsShowing { get; private set; }

	public string Title { get; private set; }

	public string Message { get; private set; }

	public string OkButtonText { get; private set; }

	public void ShowAlertOk(string title, string message, string okButton)
	{
		Title = title;
		Message = message;
		OkButtonText = okButton;
		IsShowing = true;
		Debug.Log("[Alert stand-in] " + title + ": " + message + " [" + okButton + "]");
	}

	/// <summary>
	/// The player presses OK: the alert closes and OkButtonPressed is raised.
	/// </summary>
	public void PressOk()
	{
		IsShowing = false;
		if (OkButtonPressed != null)
		{
			OkButtonPressed();
		}
	}
}
