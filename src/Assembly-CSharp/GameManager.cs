/*
 * Runs one mission as a state machine over GameStartUp, GameInProgress, GameRewind and GameOver,
 * with Begin_, Update_ and End_ methods named after the states. Awake builds the mission from
 * LevelManager. Start spawns the player, wires the HUD timers and enters GameStartUp, whose
 * countdown hands control to the car. The mission timer running out fails the run, while the park
 * timer advances park spots until the last one finishes it. A rewind runs the shared clock
 * backwards briefly, then restarts the countdown.
 */
using System;
using Chronos;
using UnityEngine;
using WelbeVel;
using WelbeVel.Menus;

public class GameManager : MonoBehaviour
{
	public enum GameState
	{
		GameStartUp,
		GameInProgress,
		GameRewind,
		GameOver
	}
	public enum GameOverType
	{
		OutOfTime,
		TooMuchDamage
	}
	[UnityEngine.HeaderAttribute("Rewind")]
	public GlobalClock clock;
	public float rewindSpeed = -1f;
	public float rewindtime = 2f;
	private float rewindCounter;
	[MenuNameAttribute, UnityEngine.HeaderAttribute("Menus")]
	public int GameOverMenuName;
	[MenuNameAttribute]
	public int GameFinishMenuName;
	[UnityEngine.HeaderAttribute("In Game Music")]
	public AudioClip gameMusic;
	public AudioClip missionfinishSounds;
	public AudioClip missionFailedSounds;
	/// <summary>
	/// Only the first GameManager to wake is kept here; later ones leave it unchanged.
	/// </summary>
	public static GameManager instance;
	public Action<CarPlayer> carChanged;
	private CarPlayer _currentCar;
	public Mission currentMissions
	{
		get;
		set;
	}
	/// <summary>
	/// Setting the car notifies carChanged listeners with the new value, even if it is the same
	/// car.
	/// </summary>
	public CarPlayer currentCar
	{
		get
		{
			return this._currentCar;
		}
		set
		{
			this._currentCar = value;
			if (this.carChanged != null)
			{
				this.carChanged(this._currentCar);
			}
		}
	}
	private GameHud gameHud;
	private CameraFilterPack_TV_VHS camFx;
	public StateMachine<GameManager.GameState> state
	{
		get;
		private set;
	}
	private void Awake()
	{
		if (GameManager.instance == null)
		{
			GameManager.instance = this;
		}
		if (this.clock == null)
		{
			this.clock = UnityEngine.Object.FindObjectOfType<GlobalClock>();
		}
		this.state = new StateMachine<GameManager.GameState>(this);
		this.CreateMission();
	}
	private void Start()
	{
		this.gameHud = GameHud.instance;
		this.currentMissions.SpawnPlayer();
		this.camFx = Camera.main.GetComponent<CameraFilterPack_TV_VHS>();
		this.camFx.enabled = false;
		this.gameHud.timerUI.time = this.currentMissions.missionTime;
		this.gameHud.timerUI.recordTime = this.currentMissions.recordTime;
		this.gameHud.timerUI.onComplete = delegate
		{
			this.GameOver(GameManager.GameOverType.OutOfTime);
		};
		this.gameHud.parkTimer.onComplete = this.NextObjective;
		this.state.SetState(GameManager.GameState.GameStartUp, false);
	}
	private void Update()
	{
		this.state.Update();
	}

	public void CreateMission()
	{
		if (this.currentMissions != null)
		{
			UnityEngine.Object.Destroy(this.currentMissions.gameObject);
		}
		this.currentMissions = UnityEngine.Object.Instantiate(LevelManager.instance.GetMission());
		this.currentMissions.gameObject.SetActive(true);
		this.currentMissions.StartMission();
	}

	public void NextObjective()
	{
		if (this.currentMissions.ActivateNextParkSpot())
		{
			this.GameFinish();
			return;
		}
	}
	/// <summary>
	/// During the countdown the car is kinematic and has damage and input disabled. When the
	/// countdown completes, the state moves to GameInProgress.
	/// </summary>
	private void Begin_GameStartUp()
	{
		this.gameHud.countDown.StartCountDown();
		this.gameHud.countDown.OnComplete = delegate
		{
			this.state.SetState(GameManager.GameState.GameInProgress, false);
		};
		this.gameHud.ResetUI();
		this.currentCar.axisCarController.disableInput = true;
		this.currentCar.carRigidbody.isKinematic = true;
		this.currentCar.disableDamage = true;
	}
	private void Begin_GameInProgress()
	{
		AudioManager.instance.PlayMusic(this.gameMusic, 1f);
		this.currentCar.carRigidbody.isKinematic = false;
		this.currentCar.disableDamage = false;
		this.currentCar.axisCarController.disableInput = false;
		this.gameHud.timerUI.StartTimer();
		this.gameHud.SetGearShiftArrow(this.currentMissions.startGearSiftArrow);
	}
	/// <summary>
	/// Music restarts at 1.5 pitch and the RewindTime achievement gains one point. The HUD timer
	/// stops and the global clock runs at rewindSpeed (-1 by default, so backwards). Meanwhile the
	/// car is frozen and the camera filter is enabled.
	/// </summary>
	private void Begin_GameRewind()
	{
		AudioManager.instance.musicAudioSource.pitch = 1.5f;
		AudioManager.instance.PlayMusic(this.gameMusic, 1f);
		AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.RewindTime, 1, false);

		this.gameHud.timerUI.StopTimer();
		this.clock.localTimeScale = this.rewindSpeed;
		this.currentCar.axisCarController.disableInput = true;
		this.currentCar.carRigidbody.isKinematic = true;
		this.currentCar.disableDamage = true;
		this.rewindCounter = this.rewindtime;
		this.camFx.enabled = true;
	}
	/// <summary>
	/// Rewind ends after rewindtime seconds counted with Time.deltaTime. It ends sooner once the
	/// time left is back within one second of the full mission time, e.g. 59 of 60. Either way the
	/// countdown runs again.
	/// </summary>
	private void Update_GameRewind()
	{
		this.rewindCounter -= Time.deltaTime;
		if (this.gameHud.timerUI.time >= this.currentMissions.missionTime - 1f || this.rewindCounter < 0f)
		{
			this.state.SetState(GameManager.GameState.GameStartUp, false);
		}
	}
	/// <summary>
	/// Undoes the rewind setup and sets inputGear to 3 and velocity to zero before the new
	/// countdown begins.
	/// </summary>
	private void End_GameRewind()
	{
		AudioManager.instance.musicAudioSource.pitch = 1f;
		this.camFx.enabled = false;
		this.clock.localTimeScale = 1f;
		this.currentCar.axisCarController.inputGear = 3;
        this.currentCar.carRigidbody.velocity = Vector3.zero;
		this.currentCar.disableDamage = false;
        this.currentCar.ResetCar();
		this.currentCar.soundController.MuteAudio(false);
	}
	private void Begin_GameOver()
	{
		this.currentCar.disableDamage = true;
		this.gameHud.timerUI.StopTimer();
		this.currentCar.axisCarController.disableInput = true;
		this.currentCar.carRigidbody.isKinematic = true;
		this.currentCar.ResetCar();
		this.currentCar.axisCarController.disableInput = false;
		AudioManager.instance.StopMusic();
	}
	/// <summary>
	/// The clock's time scale is set to 0, which freezes clock-driven objects, and the car's sound
	/// is muted before the state becomes GameOver.
	/// </summary>
	public void GameOver(GameManager.GameOverType type)
	{
		GameObject menu = MenuManager.instance.OpenMenu(this.GameOverMenuName, false, true).menu;
		MissionFailedMenu missionFailedMenu = menu.GetComponent<MissionFailedMenu>();
		switch (type)
		{
		case GameManager.GameOverType.OutOfTime:
			missionFailedMenu.missionFailText.text = "Out Of Time!";
			break;
		case GameManager.GameOverType.TooMuchDamage:
			missionFailedMenu.missionFailText.text = "Too Much Damage!";
			break;
		}
		this.currentCar.ResetCar();
		this.currentCar.GetComponent<SoundController>().MuteAudio(true);
		this.clock.localTimeScale = 0f;
		AudioManager.instance.PlayOneShot(this.missionFailedSounds, 1f, AudioManager.AudioType.FX);
		this.state.SetState(GameManager.GameState.GameOver, false);
	}
	
	public void GameFinish()
	{
		this.currentCar.ResetCar();

        // timerUI.time is treated as time left, so a 60 s mission with 22 s left took 38 s.
        float finishTime = currentMissions.missionTime - GameHud.instance.timerUI.time;

        LevelManager.instance.CompleteMission(finishTime, GameHud.instance.timerUI.time);
        GameObject menu = MenuManager.instance.OpenMenu (GameFinishMenuName, false, true).menu;
		MissionCompletedMenu missionCompletedMenu = menu.GetComponent<MissionCompletedMenu>();
		missionCompletedMenu.reward.text = UtilityFunctions.ConvertToMoney(this.currentMissions.reward);
        missionCompletedMenu.currentTime.text = TimerUI.FormatedTimeString(finishTime);
        missionCompletedMenu.yourBestTime.text = TimerUI.FormatedTimeString(LevelManager.instance.GetMissionRecord());

        // Stars grow with time left relative to recordTime. For example, 20 s left against 30
        // gives round(2.0) = 2 stars.
        int starsEarned = Mathf.RoundToInt((GameHud.instance.timerUI.time / currentMissions.recordTime) * 3);
        missionCompletedMenu.SetStars(starsEarned);

        Singleton<GameData>.instance.AddMoney(this.currentMissions.reward);
		AudioManager.instance.PlayOneShot(this.missionfinishSounds, 1f, AudioManager.AudioType.FX);
		this.state.SetState(GameManager.GameState.GameOver, false);

        // A PlayerPrefs counter asks for a rating on every fourth finished mission. For example, a
        // stored 3 becomes 4, the prompt shows and 0 is saved.
        int countTime = PlayerPrefs.GetInt("rateMe", 0);
        countTime++;
        if (countTime > 3)
        {
            countTime = 0;
            MenuManager.instance.MessageBox("Enjoying the game? Please leave us a rating!", MessageType.RateMe, null, null);
        }

        PlayerPrefs.SetInt("rateMe", countTime);
        
	}

	/// <summary>
	/// Pays the mission reward once more and sets the completed menu's reward label to 1.5 times
	/// the reward, e.g. 200 shown as 300.
	/// </summary>
	public void RewardVideo()
	{
		Singleton<GameData>.instance.AddMoney(this.currentMissions.reward);
		MissionCompletedMenu missionCompletedMenu = MenuManager.instance.menus[this.GameFinishMenuName].menu.GetComponent<MissionCompletedMenu>();
		missionCompletedMenu.reward.text = UtilityFunctions.ConvertToMoney((int)(this.currentMissions.reward * 1.5f));
	}
}
