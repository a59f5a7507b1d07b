// Stand-in for Google Analytics V4 (GoogleAnalyticsV4): a plain analytics component that keeps its hits in a list.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public static GoogleAnalyticsV4 instance;
	public List<string> hits = new List<string>();

	void Awake()
	{
		instance = this;
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		hits.Add("event: " + eventCategory + "/" + eventAction);
	}

	public void LogScreen(string title)
	{
		hits.Add("screen: " + title);
	}
}
