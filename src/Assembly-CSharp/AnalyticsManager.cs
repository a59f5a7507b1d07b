/*
 * Sends analytics to two back ends: events and screens go to the Google Analytics singleton when
 * one exists, while events, transactions, gender and birth year go to Unity Analytics.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using WelbeVel;

public class AnalyticsManager : Singleton<AnalyticsManager>
{
	public void CreateEvent(string Category, string Name)
	{
		if (GoogleAnalyticsV4.instance != null)
		{
			GoogleAnalyticsV4.instance.LogEvent(Category, Name, string.Empty, 0L);
		}
		// Unity receives one parameter whose key is the category and whose value is the name.
		Analytics.CustomEvent(Category, new Dictionary<string, object>
		{
			{
				Category,
				Name
			}
		});
	}

	public void Transaction(string productID, decimal amount, string currency)
	{
		Analytics.Transaction(productID, amount, currency);
	}

	public void Transaction(Gender gender)
	{
		Analytics.SetUserGender(gender);
	}

	public void SetUserBirthYear(int birthYear)
	{
		Analytics.SetUserBirthYear(birthYear);
	}

	public void CreateScreen(string Name)
	{
		if (GoogleAnalyticsV4.instance != null)
		{
			GoogleAnalyticsV4.instance.LogScreen(Name);
		}
	}
}
