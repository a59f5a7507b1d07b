/*
 * Holds the in-game HUD widgets and updates them for the game manager. Awake publishes the single
 * instance, and Start subscribes to GameManager's car changes so the health bar follows the
 * current car. The other methods set the spot finder, objective count and gear arrows, reset the
 * HUD, or spend a rewind coin.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Menus;

public class GameHud : MonoBehaviour
{
	public static GameHud instance;

	public TimerUI timerUI;
	public CountDown countDown;
	public ParkTimer parkTimer;
	public SpotFinder spotFinder;
	public GameObject[] gearShiftArrows;
	public Text objectiveText;
	public Slider healthBar;

	CarPlayer car;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		GameManager.instance.carChanged += CarChanged;
		CarChanged(GameManager.instance.currentCar);
	}

	void CarChanged(CarPlayer car)
	{
		if (car != null)
		{
			this.car = car;
			car.healthChanged += HealthChanged;
			HealthChanged(car.health);
		}
	}

	void HealthChanged(float health)
	{
		// The car field is set before the first call, so the division has a car; health 1 with
		// maxHealth 2 fills the bar to 0.5.
		healthBar.value = health / car.maxHealth;
	}

	public void SetSpotfinder(bool value)
	{
		spotFinder.gameObject.SetActive(value);
	}

	public void SetSpotTarget(Transform target)
	{
		spotFinder.worldObject = target;
	}

	public void ObjectiveProgress(int done, int total)
	{
		objectiveText.text = done + "/" + total;
	}

	public void SetGearShiftArrow(int gear)
	{
		for (int i = 0; i < gearShiftArrows.Length; i++)
		{
			gearShiftArrows[i].SetActive(i == gear);
		}
	}

	public void DisableGearShiftArrow()
	{
		// -1 matches no index, so every arrow hides.
		SetGearShiftArrow(-1);
	}

	public void ResetUI()
	{
		parkTimer.gameObject.SetActive(false);
		DisableGearShiftArrow();
		healthBar.value = 1;
	}

	// the rewind button of the HUD and of the failed menu
	public void Rewind()
	{
		GameManager gameManager = GameManager.instance;
		GameManager.GameState state = gameManager.state.currentState;
		Mission mission = gameManager.currentMissions;
		// Spends one coin only during play or game over, while unparked spots remain, and when at
		// least one coin is left.
		if ((state == GameManager.GameState.GameInProgress || state == GameManager.GameState.GameOver)
			&& mission.currentParkSpotIndex < mission.parkSpot.Length
			&& GameData.instance.totalCoins > 0)
		{
			GameData.instance.totalCoins--;
			MenuManager.instance.CloseAllMenus();
			gameManager.state.SetState(GameManager.GameState.GameRewind, false);
		}
	}
}
