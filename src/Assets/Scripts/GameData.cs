/*
 * Holds the player's progress and settings as a scene-wide singleton, loading them from
 * PlayerPrefs in Awake and writing them back in Save. Coins and money are persisted as soon as
 * they change, while the other fields wait for Save. Every change ends in GameDataChanged, which
 * fires the gameDataChanged callback so listeners can refresh. A repeating check tops coins up
 * once per day, and a separate hourly gate lets callers grant single free coins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WelbeVel;
using Serialize = WelbeVel.Serialize;
using UnityEngine.SceneManagement;

public class GameData : Singleton<GameData> {

	[Header("GamePlay")]
	public CarPlayer[] cars;
	public int currentCarNumber = 0;

	[Header("Controls")]
	public int invertControls = 0;
    public bool vibration;

	/// <summary>
	/// The setter clamps the field at zero, writes the value under the "totalCoints" key and
	/// notifies listeners, so a += from purchase code is persisted at once.
	/// </summary>
	public int totalCoins {
		get { return _totalCoints; }
		set {_totalCoints = Mathf.Max(value , 0);
			PlayerPrefs.SetInt("totalCoints" , value);
			GameDataChanged();
		} 
	}
    /// <summary>
    /// Five is the starting balance, the same default Load uses when no key exists.
    /// </summary>
    int _totalCoints = 5;

	[Header("Account")]
	public int totalmoney = 0;
	public Action gameDataChanged;

	public bool noAds = false;

	[Header("Names")]
	public string mainMenuSceneName = "MainMenu";
	public string gameSceneName = "ParkingGame";
    public string highScorePrefix;
    /// <summary>
    /// File-time ticks of the last daily top-up, in 100 ns units like TimeSpan ticks; 0 when never
    /// set or unparsable.
    /// </summary>
    long freeCoinsDate;
    int rateMeCount;

    public void SetCar (int value){
            currentCarNumber = value;
            GameDataChanged();
    }
    public void AddMoney(int value) {
        totalmoney += value;
		totalmoney = Mathf.Max(totalmoney , 0);
		PlayerPrefs.SetInt ("totalmoney" , totalmoney);
        GameDataChanged();
    }
    public void GameDataChanged(){
        if(gameDataChanged != null)
        gameDataChanged();
    }


	protected override void Awake() 
	{
		base.Awake();
		Load();

		// Runs GetFreeCoints at once and then every 600 seconds; it must follow Load so
		// freeCoinsDate holds the saved time.
		InvokeRepeating("GetFreeCoints" , 0 , 600);

		// Reads noAds only after Load has restored it.
		LoadingScreen.instance.EnableAd = !noAds;
	}
	void GetFreeCoints()
	{
		// File time and TimeSpan both count 100 ns ticks, so this is true once a full day has
		// passed; a zero date makes it true on first run.
		if(freeCoinsDate + TimeSpan.TicksPerDay < DateTime.Now.ToFileTime())
		{
			freeCoinsDate = DateTime.Now.ToFileTime();
			PlayerPrefs.SetString("freeCoinsDate" , freeCoinsDate.ToString());
			// Only raises balances below three, e.g. 1 becomes 3 while 5 stays 5; the date is
			// refreshed either way.
			if(totalCoins < 3)
				totalCoins = 3;
		}
	}

    long randomCoinDate;
    public bool LastTimeFreeCoin() {
        // True once an hour has passed since the last AddFreeCoin and while the balance is under
        // 80.
        if (randomCoinDate + TimeSpan.TicksPerHour < DateTime.Now.ToFileTime() && totalCoins < 80)
        {
            return true;
        }
        return false;
    }
    public void AddFreeCoin()
    {
        randomCoinDate = System.DateTime.Now.ToFileTime();
        PlayerPrefs.SetString("randomCoinDate" , randomCoinDate.ToString());
	    totalCoins++;
    }
    public List <int> purchasedCars = new List<int>();
	public void Load()
    {
        // A missing or unreadable key yields null, which is replaced by an empty list.
        purchasedCars = Serialize.SerializeToString.XmlDeserializeFromString<List<int>>(PlayerPrefs.GetString("PurchasedCars")) ?? new List<int>();

        currentCarNumber = PlayerPrefs.GetInt("currentCarNumber");
		invertControls = PlayerPrefs.GetInt("invertControls");
        totalmoney = PlayerPrefs.GetInt("totalmoney");
		noAds = PlayerPrefs.GetInt("noAds" , 0) == 1;
		// Goes through the totalCoins setter, so loading also writes the value back and notifies
		// listeners.
		totalCoins = PlayerPrefs.GetInt("totalCoints" , 5);
		// A failed parse leaves the date at 0, which makes the daily and hourly checks pass at
		// once.
		long.TryParse(PlayerPrefs.GetString("freeCoinsDate" , string.Empty) , out freeCoinsDate);
		long.TryParse(PlayerPrefs.GetString("randomCoinDate" , string.Empty) , out randomCoinDate);
		// Vibration defaults to on and is stored as the text of a bool rather than an int.
		bool.TryParse(PlayerPrefs.GetString("vibration" , bool.TrueString) , out vibration);
        gameGotRated = PlayerPrefs.GetInt("gameGotRated" , 0) == 1;
        GameDataChanged();
    }

    public bool gameGotRated = false;
    public void Save(){

		// The two date fields are not written here; they are persisted when they are set.
		PlayerPrefs.SetString("PurchasedCars", Serialize.SerializeToString.XmlSerializeToString(purchasedCars));
        PlayerPrefs.SetInt("currentCarNumber",currentCarNumber);
		PlayerPrefs.SetInt("invertControls" , invertControls);
        PlayerPrefs.SetInt("totalmoney" , totalmoney);
		PlayerPrefs.SetInt("noAds" , Convert.ToInt32(noAds));
		PlayerPrefs.SetInt("totalCoints" , totalCoins);
		PlayerPrefs.SetString("vibration" , vibration.ToString());
        PlayerPrefs.SetInt("gameGotRated", Convert.ToInt32(gameGotRated));

		GameDataChanged();
    }
}
