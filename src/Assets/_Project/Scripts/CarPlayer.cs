/*
 * Tracks the player car's health, collision damage, phone vibration and chase-camera setup.
 * Collisions call SetDamage, which clamps health, raises healthChanged through the health setter
 * and then GotDamage, and ends the game at zero. The gotDamage flag blocks further collision
 * damage until Update has counted down damageInterval. Gear changes reported by AxisCarController
 * set inReverse and push the selected CameraSettings entry onto the main camera's CarCameras.
 * Awake fetches the controller before Start assigns its GearChanged callback.
 */
using UnityEngine;
using WelbeVel;
using System;

[RequireComponent(typeof(Drivetrain))]
public class CarPlayer : MonoBehaviour {
	/// <summary>
	/// One serialized camera preset; cameraSettings is indexed by currentCamera, and SetCamera
	/// copies the chosen entry's fields onto CarCameras.
	/// </summary>
	[Serializable]
	public class CameraSettings
	{
		public Transform target;
		public Transform InReverseTarget;
		public CarCameras.Cameras cameraType;
		public float YawAngle;
		public float distance = 4;
		public float height = 2;
		/// <summary>
		/// Default works out to about -1.333.
		/// </summary>
		public float pitchAngle = -4f / 3f;
		public float rotationDaming = 3;
		public float heightDaming = 100;
	}
	
	public AxisCarController axisCarController { get; private set; }
	public CameraSettings[] cameraSettings;
	public int currentCamera = 0;
	
	public Drivetrain drivetrain { get; private set; }
	public Rigidbody carRigidbody { get; private set; }
	
	CarCameras carCameras;
	public float maxHealth = 20f;
	public float damageMinVelocity = 0f;
	public float damageHitCost = 0.3f;
	public float maxHitDamage = 2f;
	
	public bool disableDamage = false;
	/// <summary>
	/// Seconds since vibration last started; Update vibrates while this is below vibrateDuration.
	/// </summary>
	float vibrateTime = 0;
	public float vibrateDuration = 0.5f;
	public float damageInterval = 0.5f;
	public System.Action<float> GotDamage;
	public System.Action<float> healthChanged;

    public SoundController soundController { get; private set; }
    public AudioClip gameOverHitSound;

    float _health = 0f;
	float damageTimer = 0;
	bool gotDamage;
	
	public bool inReverse { get; set; }
	
	public CameraSettings currentCameraSettings
	{
		get { return cameraSettings[currentCamera]; }
	}
	
	public bool doVibrate
	{
		get;
		set;
	}
	
	public float health { 
		get { return _health; }
		set
		{
			_health = value;

			if (healthChanged != null)
			{
				healthChanged(value);
			}
		}
	}
	
	void Awake()
	{
		drivetrain = GetComponent<Drivetrain>();
		axisCarController = GetComponent<AxisCarController>();
		carCameras = Camera.main.GetComponent<CarCameras>();
        soundController = GetComponent<SoundController>();
        carRigidbody = GetComponent<Rigidbody>();
		
		// Writes the backing field directly, so healthChanged does not fire during Awake.
		_health = maxHealth;
		damageTimer = damageInterval;
		
		
		ResetCar();
	}

	void Start()
	{
		axisCarController.GearChanged = GearChanged;
	}

	public void ResetCar()
	{
		// Pushing the timer past the window, e.g. 0.5 + 1 = 1.5, keeps Update from vibrating after
		// a reset.
		vibrateTime = vibrateDuration+1;
		
		drivetrain.throttle = 0;
	}
	
	void OnCollisionEnter(Collision collision)
	{
		
		// Contacts with floor trigger objects cost no health.
		if(collision.gameObject.tag == "FloorTriger")
			return;

		// gotDamage stays set until Update counts damageInterval down, so with 0.5 s at most one
		// collision hit lands per half second; direct SetDamage calls skip this gate.
		if((!gotDamage)&&(!disableDamage))
		{	gotDamage = true;
			
			SetDamage(damageHitCost);
		}
	}

	public void SetDamage(float value)
    {
		// doVibrate is read by the next Update, which restarts vibrateTime.
		doVibrate = GameData.instance.vibration;
        AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.TakeDamage, 1, false);
		// Health 20 minus 0.3 gives 19.7; a hit larger than the remaining health clamps to 0, and
		// a negative value raises health no higher than maxHealth.
		health = Mathf.Clamp(health - value, 0, maxHealth);
		
		// The exact comparison works because Clamp returns the lower bound 0 itself.
		if (health == 0)
		{
            GameManager.instance.GameOver(GameManager.GameOverType.TooMuchDamage);
            AudioManager.instance.PlayOneShot(gameOverHitSound);
        }
		
		if (GotDamage != null)
		{
			GotDamage(value);
		}
	}
	
	public void SetCamera()
	{
		// Fetches CarCameras again if the main camera had none when Awake ran.
		if (carCameras == null)
		{
			carCameras = Camera.main.GetComponent<CarCameras>();
		}
		if (carCameras != null)
		{
			if (inReverse)
			{
				if (currentCameraSettings.InReverseTarget != null)
				{
					carCameras.target = currentCameraSettings.InReverseTarget;
				}
				else
				{	
					// Without a dedicated reverse target, the normal target is turned 180° about Y
					// so the camera looks backwards; the forward branch sets the angles back to
					// zero.
					currentCameraSettings.target.localEulerAngles = new Vector3(0, 180, 0);
					carCameras.target = currentCameraSettings.target;
					
				}
			}
			else
			{
				currentCameraSettings.target.localEulerAngles = new Vector3(0, 0, 0);
				carCameras.target = currentCameraSettings.target;
			}
			
			carCameras.mycamera = currentCameraSettings.cameraType;
			carCameras.distance = currentCameraSettings.distance;
			carCameras.height = currentCameraSettings.height;
			carCameras.yawAngle = currentCameraSettings.YawAngle;
			carCameras.pitchAngle = currentCameraSettings.pitchAngle;
			carCameras.rotationDamping = currentCameraSettings.rotationDaming;
			carCameras.heightDamping = currentCameraSettings.heightDaming;
		}
		
	}
	
	public void GearChanged(int gear)
	{
		// Gear index 1 is treated as reverse.
		inReverse = (gear == 1);
		
		SetCamera();
	}
	
	public void SwitchCamera()
	{
		// Wraps round, e.g. with three presets index 2 becomes 3 % 3 = 0.
		currentCamera++;
		currentCamera %= cameraSettings.Length;
		SetCamera();
	}
	
	void Update()
	{
		if (gotDamage)
		{
			damageTimer -= Time.deltaTime;
			
			if (damageTimer <= 0)
			{
				damageTimer = damageInterval;
				gotDamage = false;
			}				
		}
		
		// doVibrate is a one-shot request: it resets the timer and then clears itself.
		if (doVibrate)
		{
			vibrateTime = 0;
			doVibrate = false;
		}
		
		vibrateTime += Time.deltaTime;
		
		// Handheld.Vibrate is called on every frame inside the window; disableDamage suppresses
		// it.
		if (vibrateTime < vibrateDuration && !disableDamage)
		{
			Handheld.Vibrate();
		}
	}
}
