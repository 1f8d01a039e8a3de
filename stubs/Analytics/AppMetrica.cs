// Stand-in for the AppMetrica analytics plug-in: keeps the reported events in memory and logs them.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AppMetrica
{
	private static AppMetrica _instance;
	private readonly List<KeyValuePair<string, Hashtable>> _events = new List<KeyValuePair<string, Hashtable>>();

	public static AppMetrica Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AppMetrica();
			}
			return _instance;
		}
	}

	public void ReportEvent(string message, Hashtable parameters)
	{
		_events.Add(new KeyValuePair<string, Hashtable>(message, parameters));
		Debug.Log("[AppMetrica stand-in] " + message + (parameters == null ? "" : " (" + parameters.Count + " parameters)"));
	}
}
