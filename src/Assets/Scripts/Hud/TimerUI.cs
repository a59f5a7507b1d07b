/*
 * Counts time down while running, clamps it at zero, then stops and fires onComplete once; each
 * frame it writes the value as minutes:seconds to timerText, if one is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TimerUI : MonoBehaviour
{
	public float time;
	public float recordTime;
	public Action onComplete;
	public Text timerText;

	bool isRunning;

	public void StartTimer()
	{
		isRunning = true;
	}

	public void StopTimer()
	{
		isRunning = false;
	}

	void Update()
	{
		if (isRunning)
		{
			time -= Time.deltaTime;
			if (time <= 0)
			{
				time = 0;
				isRunning = false;
				if (onComplete != null)
				{
					onComplete();
				}
			}
		}
		if (timerText != null)
		{
			timerText.text = FormatedTimeString(time);
		}
	}

	public static string FormatedTimeString(float seconds)
	{
		// 75.9 floors to 75, which shows as 01:15.
		int totalSeconds = Mathf.FloorToInt(seconds);
		return string.Format("{0:00}:{1:00}", totalSeconds / 60, totalSeconds % 60);
	}
}
