/*
 * Holds one mission's park spots and steps the player through them in order. Awake hides the
 * mission object and creates one ParkSpotInfo per spot. SpawnPlayer replaces any current car with
 * the selected car prefab at the spawn point, and StartMission shows the first spot. Each
 * ActivateNextParkSpot call records the current spot's time, hides that spot, advances
 * currentParkSpotIndex and updates the HUD, then shows the following spot.
 */
using UnityEngine;
using WelbeVel;

public class Mission : MonoBehaviour {

	public float missionTime;
	public float recordTime;

	public SpawnPoint spawnPoint;
	public ParkSpot[] parkSpot;
	[System.NonSerialized]public ParkSpotInfo[] parkSpotsInfo;
	[System.NonSerialized]public int currentParkSpotIndex;
	public ParkSpot currentParkSpot { get { return parkSpot[currentParkSpotIndex]; } }
	
	public int reward = 500;

    public int startGearSiftArrow = 3;
	public class ParkSpotInfo
	{
		public bool activated;
		public float time;
	}
	
	public void Awake()
	{
		gameObject.SetActive(false);
		// parkSpotsInfo is NonSerialized, so it starts null and Array.Resize allocates it with one
		// slot per park spot.
		System.Array.Resize(ref parkSpotsInfo, parkSpot.Length);
		for (int i = 0; i < parkSpotsInfo.Length; i++)
			parkSpotsInfo[i] = new ParkSpotInfo();
		}

	void Start ()
	{
            GameHud.instance.ObjectiveProgress(currentParkSpotIndex, parkSpot.Length);
            GameHud.instance.SetSpotTarget(parkSpot[currentParkSpotIndex].transform);
	}
	
	public void SpawnPlayer()
	{
		if (GameManager.instance.currentCar != null)
			Destroy(GameManager.instance.currentCar.gameObject);
		GameManager.instance.currentCar = Instantiate(GameData.instance.cars[GameData.instance.currentCarNumber], spawnPoint.transform.position, spawnPoint.transform.rotation);
		// SetCamera applies the new car's current camera preset to the main camera.
		GameManager.instance.currentCar.SetCamera();		
	}
	
	public void StartMission()
	{
		parkSpot[0].gameObject.SetActive(true);
	}

    // returns true when mission complete
    public bool ActivateNextParkSpot()
    {
        parkSpotsInfo[currentParkSpotIndex].activated = true;
        // Stored as missionTime minus the HUD timer value, e.g. 60 and 45 give 15.
        parkSpotsInfo[currentParkSpotIndex].time = missionTime - GameHud.instance.timerUI.time;
        parkSpot[currentParkSpotIndex].gameObject.SetActive(false);
        currentParkSpotIndex++;
        GameHud.instance.ObjectiveProgress(currentParkSpotIndex, parkSpot.Length);

        // After the last spot the index equals parkSpot.Length, so currentParkSpot must not be
        // read any more.
        if (currentParkSpotIndex >= parkSpot.Length)
        {
            return true;
        }

        parkSpot[currentParkSpotIndex].gameObject.SetActive(true);
        GameHud.instance.SetSpotfinder(true);
        GameHud.instance.SetSpotTarget(parkSpot[currentParkSpotIndex].transform);
        return false;
    }
}
