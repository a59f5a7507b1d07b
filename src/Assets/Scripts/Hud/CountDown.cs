/*
 * Counts down three seconds on its label, showing 3, 2 and then 1 by rounding the remainder up,
 * then hides itself and calls OnComplete if set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CountDown : MonoBehaviour
{
	public Action OnComplete;
	public Text countText;

	float counter;

	public void StartCountDown()
	{
		counter = 3;
		countText.text = "3";
		gameObject.SetActive(true);
	}

	void Update()
	{
		counter -= Time.deltaTime;
		if (counter <= 0)
		{
			gameObject.SetActive(false);
			if (OnComplete != null)
			{
				OnComplete();
			}
			return;
		}
		countText.text = Mathf.CeilToInt(counter).ToString();
	}
}
