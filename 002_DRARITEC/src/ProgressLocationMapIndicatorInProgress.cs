/*
 * Shows a fill bar for a countdown to an unlock time, converted from wall-clock dates to game
 * time, and hides it once the time passes.
 */
using System;
using UnityEngine;

[Obsolete]
public class ProgressLocationMapIndicatorInProgress : MonoBehaviour
{
	[SerializeField]
	private UISprite fillSprite;

	[SerializeField]
	private GameObject view;

	private float EndTime;

	private float StartTime;

	public void SetData(DateTime unlockTime, DateTime currentTime, float duration)
	{
		TimeSpan timeSpan = unlockTime - currentTime;
		EndTime = (float)timeSpan.TotalSeconds + Time.time;
		// The duration is in minutes. For example, with the unlock 10 minutes away and a duration
		// of 30, StartTime is 1200 seconds ago, so the fill starts at 0.67.
		StartTime = Time.time - (float)(currentTime - unlockTime.AddMinutes(0.0 - (double)duration)).TotalSeconds;
	}

	private void Update()
	{
		if (EndTime > Time.time)
		{
			if (!view.activeSelf)
			{
				view.SetActive(true);
			}
			fillSprite.fillAmount = Mathf.InverseLerp(StartTime, EndTime, Time.time);
		}
		else if (base.enabled)
		{
			// Hides the view once the end time is reached.
			view.SetActive(false);
		}
	}
}
