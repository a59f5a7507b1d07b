using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using WelbeVel;
using WelbeVel.Menus;
using WelbeVel.Serialize;



/// <summary>
/// Tracks local achievement progress, saves it in PlayerPrefs and mirrors it to the Social platform
/// (Google Play Games). Progress is written on every ProgressAchievement call.
/// </summary>
public class AchievementsManager : Singleton<AchievementsManager>
{
    [Serializable]
    public class Achievement
    {
        public string GlobalID;
        public AchievementsManager.AchievementsType type;
        public string name;
        public string description;
        public int reward;
        public int startPoints;
        public int endPoints;
        public bool Completed;       //can be claimned
        public bool rewardClaimed;    // player clain reward
        public int points;
        public bool notificationShown;
    }

    [Serializable]
    public class SocialAchievement
    {
        public string id = string.Empty;
        public AchievementsManager.AchievementState state;
        public double percentCompleted;
        public DateTime lastReportedDate;
        public Achievement myAchievement;
    }

    public enum AchievementsType
    {
        none,
        ParkCar,
        SwitchGear,
        TakeDamage,
        RewindTime,
        CompleteLevel,
        DriveDistance,
        PlayMinutes,
        BuyACar,
        BuyIAP,
        Lose,
        Win,
        ChangeSettings,
        ClaimAchievement,
        FacebookShare
    }

    public enum AchievementState
    {
        HIDDEN,
        REVEALED,
        UNLOCKED
    }

    /// <summary>
    /// Load replaces this list with the saved one whenever saved data deserializes, so inspector
    /// entries are used only when nothing is saved yet.
    /// </summary>
    public List<AchievementsManager.Achievement> achievements = new List<AchievementsManager.Achievement>();
    /// <summary>
    /// Rebuilt on every OnAchievements call. It holds only platform achievements that map to a
    /// local GlobalID.
    /// </summary>
    public List<AchievementsManager.SocialAchievement> SyncedAchievements;
    public Action<AchievementsManager.Achievement> onNotification;
    public Action<int> onAchievementsToClaim;
    public Action OnAchievementsLoaded;

    private int _achievementsToClaim;
    private float totalTime;
    private float startTime;
    private float totalDistance;

    public int failToConnectMenu;

    // Gets or sets the number of achievements to claim
    public int achievementsToClaim
    {
        get
        {
            return this._achievementsToClaim;
        }
        set
        {
            this._achievementsToClaim = value;
            if (this.onAchievementsToClaim != null)
            {
                this.onAchievementsToClaim(value);
            }
        }
    }

    /// <summary>
    /// The setter adds rather than assigns: setting 5 and then 3 gives a total of 8.
    /// </summary>
    public float DrivenDistance
    {
        get
        {
            return this.totalDistance;
        }
        set
        {
            this.totalDistance += value;
        }
    }

    private void ShowMessage(string message)
    {
        GameObject menu = MenuManager.instance.OpenMenu(this.failToConnectMenu, false, true).menu;
        MessageMenu messageMenu = menu.GetComponent<MessageMenu>();

        messageMenu.message = message;
    }

    protected override void Awake()
    {
        base.Awake();
        // Only the surviving singleton loads and subscribes, so onSceneChanged never fires twice
        // for one scene change.
        if (instance != this)
        {
            return;
        }
        Load();
        LoadingScreen.instance.onSceneChanged += OnSceneChanged;
        startTime = Time.time;
    }
    public void AltStart()
    {
        // Only entries of type none match. The call still ends in Save, so current progress is
        // written.
        this.ProgressAchievement(AchievementsManager.AchievementsType.none, 0, false);

        // Sets the achievements gotten from Google Play (Game Services)
        this.GetSocialAchievements();
    }

    // Loads the achievement progress from Google Play (Game Services)
    public void GetSocialAchievements()
    {
        Social.LoadAchievements(new Action<IAchievement[]>(OnAchievements));
    }

    private void OnAchievements(IAchievement[] Iachievements)
    {
        // If the list is null that means we have no achievements so we must create one first
        if (this.SyncedAchievements == null)
        {
            this.SyncedAchievements = new List<AchievementsManager.SocialAchievement>();
        }
        // Otherwise we want to empty it so that we can use the most up to date list from Google
        // Play Games (Game Services)
        else
        {
            this.SyncedAchievements.Clear();
        }

        // If there's an error from Google Play Games or there are NO achievements
        // then return
        if (Iachievements == null)
        {
            return;
        }

        // Either early return leaves SyncedAchievements empty, keeps the previous claim count and
        // fires neither callback.
        if (Iachievements.Length == 0)
        {
            return;
        }

        // Writes the backing field so the setter's callback does not fire once per increment. A
        // single onAchievementsToClaim follows the loop.
        this._achievementsToClaim = 0;
        Debug.Log("Got " + Iachievements.Length + " achievement instances");

        // Sync achievements from the received IAchievement array and then add them to the
        // SyncedAchievements list.
        for (int i = 0; i < Iachievements.Length; i++)
        {
            SocialAchievement item = new SocialAchievement();
            item.id = Iachievements[i].id;
            item.percentCompleted = Iachievements[i].percentCompleted;
            item.lastReportedDate = Iachievements[i].lastReportedDate;

            // Gets the Global ID of the UI Achievement Popup in Unity by comparing the IDs
            // from the SocialManager to the one we received from Google
            string GlobalID = WelbeVel.Singleton<SocialManager>.instance.GetAchievementGlobalID(item.id);

            // Platform ids with no GlobalID mapping, or with no matching local achievement, are
            // left out of SyncedAchievements.
            if (GlobalID == string.Empty)
            {
                continue;
            }

            int index = achievements.FindIndex(achievement => achievement.GlobalID == GlobalID);
            if (index == -1)
            {
                continue;
            }
            item.myAchievement = this.achievements[index];

            // Completed is checked before hidden, so an achievement that is both completed and
            // hidden is UNLOCKED.
            if (Iachievements[i].completed)
            {
                item.state = AchievementsManager.AchievementState.UNLOCKED;
                // If we still haven't claimed this reward, increment the number of rewards
                // to claim
                if (!item.myAchievement.rewardClaimed)
                {
                    this._achievementsToClaim++;
                }
            }
            else if (Iachievements[i].hidden)
            {
                item.state = AchievementsManager.AchievementState.HIDDEN;
            }
            else
            {
                item.state = AchievementsManager.AchievementState.REVEALED;
            }

            this.SyncedAchievements.Add(item);
        }

        if (this.OnAchievementsLoaded != null)
        {
            this.OnAchievementsLoaded();
        }

        if (this.onAchievementsToClaim != null)
        {
            this.onAchievementsToClaim(this._achievementsToClaim);
        }
    }


    // Handles the progressive nature of each achievement with the points value being the score of
    // which we are currently at with the achievement we are on.
    public virtual void ProgressAchievement(AchievementsManager.AchievementsType type, int points, bool reset = false)
    {
        foreach (AchievementsManager.Achievement item in this.achievements)
        {
            if (item.type == type)
            {

                if (reset)
                {
                    item.points = 0;
                }

                // Each call adds at most endPoints - startPoints, and negative input adds 0. With
                // start 0 and end 10, a call with 25 adds 10. The running total is not capped
                // across calls.
                item.points += Mathf.Clamp(points, 0, item.endPoints - item.startPoints);


                // Compares the raw argument, not the accumulated total, and reports only the part
                // above startPoints.
                if (points >= item.startPoints)
                {
                    this.HandleAchievement(item, points - item.startPoints, reset); // Google Play Games (Game Services)
                }

                // notificationShown is saved, so the notification fires once per achievement even
                // across restarts.
                if (item.points >= item.endPoints - item.startPoints && !item.notificationShown)
                {
                    item.notificationShown = true;

                    if (this.onNotification != null)
                    {
                        this.onNotification(item);
                    }
                }
            }
        }

        this.Save();
    }


    // Reports the achievement progress to Google Play (Game Services), either as an overwrite
    // or as an increment.
    private void HandleAchievement(AchievementsManager.Achievement achievement, int points, bool overwrite = false)
    {
        // Nothing is reported while signed out. The caller still saves local progress.
        if (!Social.localUser.authenticated)
        {
            return;
        }
        Debug.Log(WelbeVel.Singleton<SocialManager>.instance.GetAchievementID(achievement.GlobalID) + ". overwrite :" + overwrite);

        if (overwrite)
        {
            // Converts points to a percentage. With start 0 and end 50, steps is 2, so 20 points
            // report 40.
            float steps = 100f / (achievement.endPoints - achievement.startPoints);
            Social.ReportProgress(WelbeVel.Singleton<SocialManager>.instance.GetAchievementID(achievement.GlobalID),
                (int)(points * steps), delegate(bool success)
            {
                if (!success)
                    Debug.Log("overwrite Achievement was" + success);
            });
        }
        else if (!overwrite)
        {
            // The increment path passes points directly as the step count, on top of what the
            // platform already holds.
            GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(WelbeVel.Singleton<SocialManager>.instance.GetAchievementID(achievement.GlobalID),
                points, delegate(bool success)
            {
                if (!success)
                    Debug.Log("incremental Achievement was" + success);
            });
        }
    }

    private void OnSceneChanged(string sceneName)
    {
        if (!Social.localUser.authenticated)
        {
            // The sign-in result is ignored. Reporting below is skipped if the player is still
            // signed out.
            Social.localUser.Authenticate(delegate(bool b){ });
        }

        Debug.Log(sceneName + ": is loaded");

        // Distance and minutes are running totals, so reset overwrites the progress instead of
        // adding to it.
        ProgressAchievement(AchievementsManager.AchievementsType.DriveDistance, (int)this.totalDistance, true);

        float now = Time.time;
        // Adds the time since Awake or since the previous scene change. Time.time keeps counting
        // across scene loads.
        this.totalTime += now - this.startTime;
        this.startTime = now;

        // Integer division truncates: 179.9 seconds gives 179 / 60 = 1 minute.
        int minutesPlayed = (int)this.totalTime / 60;
        ProgressAchievement(AchievementsManager.AchievementsType.PlayMinutes, minutesPlayed, true);

        Save();

        Debug.LogWarning("Total time : " + totalTime);
    }


    public virtual void Save()
    {
        // These keys must match the ones read in Load.
        PlayerPrefs.SetString("Achievements", SerializeToString.XmlSerializeToString<List<AchievementsManager.Achievement>>(this.achievements));
        PlayerPrefs.SetFloat("TotalDistanceDriven", totalDistance);
        PlayerPrefs.SetFloat("TotalPlayedTime", totalTime);
    }


    public virtual void Load()
    {
        // Falls back to the current list, then to an empty one, when nothing is saved or the saved
        // text does not deserialize.
        this.achievements = (SerializeToString.XmlDeserializeFromString<List<AchievementsManager.Achievement>>(PlayerPrefs.GetString("Achievements")) ?? this.achievements) ?? new List<AchievementsManager.Achievement>();
        totalDistance = PlayerPrefs.GetFloat("TotalDistanceDriven", 0);
        totalTime = PlayerPrefs.GetFloat("TotalPlayedTime", 0);
    }
}
