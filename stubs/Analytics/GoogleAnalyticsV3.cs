// Stand-in for the Google Analytics V3 plug-in's tracker component: sessions and events are only logged.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public bool SessionStarted { get; private set; }

	public void Awake()
	{
		PerformCustomInitialization();
	}

	protected virtual void PerformCustomInitialization()
	{
	}

	public void StartSession()
	{
		SessionStarted = true;
		Debug.Log("[GoogleAnalytics stand-in] Session started");
	}

	public void StopSession()
	{
		SessionStarted = false;
		Debug.Log("[GoogleAnalytics stand-in] Session stopped");
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Debug.Log("[GoogleAnalytics stand-in] Event " + eventCategory + "/" + eventAction + "/" + eventLabel + " = " + value);
	}
}
