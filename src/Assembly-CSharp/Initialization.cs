/*
 * Drives the startup screen through three states: showing a logo, loading scene 1 in the
 * background, then activating it. A single slider shows the combined progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel;

public class Initialization : MonoBehaviour
{
	public enum State
	{
		ShowLogo,
		LoadScene,
		StartScene
	}

	public float logoTime;
	public Slider slider;
	private float loadCounter;
	private AsyncOperation async;

    public UnityEvent onAuthenticate;

    private StateMachine<Initialization.State> state;
	private void Awake()
	{
		this.state = new StateMachine<Initialization.State>(this);
	}
	private void Update()
	{
		this.state.Update();
	}
	private void Start()
	{
		this.state.SetState(Initialization.State.ShowLogo, false);

		AnalyticsManager.instance.CreateScreen("Game Started Up");
	}
	/// <summary>
	/// The logo phase fills the first 60% of the slider; for example, 1 s into a 2 s logo gives
	/// 0.3.
	/// </summary>
	private void Update_ShowLogo()
	{
		this.loadCounter += Time.deltaTime;
		if (this.slider != null)
		{
			this.slider.value = this.loadCounter / this.logoTime * 0.6f;
        }
		if (this.loadCounter > this.logoTime)
		{
			this.state.SetState(Initialization.State.LoadScene, false);
		}
	}
	/// <summary>
	/// Google Play Games is activated before sign-in, and onAuthenticate fires only on success.
	/// Loading starts at once without waiting for the sign-in result.
	/// </summary>
	private void Begin_LoadScene()
	{
		GooglePlayGames.PlayGamesPlatform.Activate ();

        UnityEngine.Social.localUser.Authenticate (delegate (bool b) {
            if (b)
            {
                onAuthenticate.Invoke();
            }
        });

		this.async = SceneManager.LoadSceneAsync(1);

		this.async.allowSceneActivation = false;
		base.StartCoroutine(this.LoadSceneByIndex());

    }
	/// <summary>
	/// Maps load progress onto the slider's last 40%, e.g. 0.5 gives 0.8. Unity holds progress near
	/// 0.9 while activation is off, so the loop waits for 0.85.
	/// </summary>
	private IEnumerator LoadSceneByIndex()
	{
		while (this.async.progress < 0.85f)
		{
			float progress = 0.6f + this.async.progress * 0.4f;
			if (this.slider != null)
			{
				this.slider.value = progress;
			}
			yield return null;
		}
		this.state.SetState(Initialization.State.StartScene, false);
	}
	private void Begin_StartScene()
	{
		if (this.slider != null)
		{
			this.slider.value = 1f;
		}
		this.async.allowSceneActivation = true;
	}
}
