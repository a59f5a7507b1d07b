/*
 * Counts down a parking attempt by stepping an Image through timeSprites with a tick sound after
 * each step. It then shows the last sprite, reports the park achievement, fades and enlarges the
 * image and finally deactivates itself. StartTimer starts the coroutine only once; StopTimer,
 * which also runs on disable, halts it and restores the scale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;

public class ParkTimer : MonoBehaviour
{
	public Action onComplete;
	Tween[] tweens = new Tween[2];

	public Sprite[] timeSprites;
	public Sprite wrongParking;

	public float delay = 1f;
	public AudioClip tickSound;
	public AudioClip completeSound;

	Image image;
	Vector3 oldScale;
	int time;
	Coroutine countDown;
	public bool isCounting {get;private set;}
	void Awake()
	{
		oldScale = transform.localScale;
		image = GetComponent<Image>();
	}

	public void StartTimer()
	{
		if(isCounting == false)
		{
			countDown = StartCoroutine(CountDown());
			// Restores full opacity after an earlier fade.
			image.color = Color.white;
			isCounting = true;
		}
	}

	public void WrongParking()
	{
		if(wrongParking != null)
		{
			image.sprite = wrongParking;
		}
		image.color = Color.white;
		StopTimer();
	}
	public void StopTimer()
	{
		isCounting = false;
		time = 0;
		transform.localScale = oldScale;
		if(countDown != null)
		{
			StopCoroutine(countDown);
			countDown = null;
		}
		foreach (var tween in tweens) 
		{
			if(tween != null)
			{
				tween.Kill();
			}
		}
	}
	void OnDisable()
	{
		StopTimer();
	}
	IEnumerator CountDown() 
	{
		// With four sprites and a delay of 1, sprites 0 to 2 show for one second each, with three
		// ticks, before the last sprite appears.
		while(time < timeSprites.Length - 1)
		{
			image.sprite = timeSprites[time];
			yield return new WaitForSeconds(delay);
			AudioManager.instance.PlayOneShot(tickSound , 1,AudioManager.AudioType.FX);
			++time;
		}
		time = 0;
		image.sprite = timeSprites[timeSprites.Length-1];
		AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.ParkCar , 1, false);
        tweens[0] =	image.DOFade(0f,0.5f);
        tweens[1] = image.transform.DOScale(1.5f, 0.5f).OnComplete(()=>
		{
			// Deactivating triggers OnDisable, which resets the scale and state for the next use.
			gameObject.SetActive(false);
		});
		isCounting = false;
		AudioManager.instance.PlayOneShot(completeSound, 1,AudioManager.AudioType.FX);
		if(onComplete != null) 
		{
			onComplete();
		}
	}
}
