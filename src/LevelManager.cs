/*
 * Tracks level and mission progress, pairing designer-set LevelMissions (missions and star
 * thresholds) with a LevelRecord list at the same indices that holds unlocks, best times and
 * stars, stored as XML in PlayerPrefs. Awake loads the records and builds defaults when nothing
 * loads. CompleteMission updates a mission record, unlocks the next mission or level, reports a
 * level average to a leaderboard and saves. StartMission and StartNextMission set the current
 * level and mission indices and load a scene, and GetMission reads the mission for that pair.
 */
using UnityEngine;
using System.Collections.Generic;
using WelbeVel;
using WelbeVel.Serialize;
using WelbeVel.Menus;
using System;

public class LevelManager : Singleton<LevelManager>
{
    public List<LevelMissions> levelMissions;

    public int currentMissions;
    public int currentLevel;
    public List<LevelRecord> levelRecords;

    protected override void Awake()
    {
        base.Awake();
        Load();
    }

    public void CompleteMission(float recordTime, float currentTime)
    {
        // Uses the indices last set by StartMission or StartNextMission.
        CompleteMission(currentLevel, currentMissions, recordTime, currentTime);
    }

    public void CompleteMission(int level, int mission, float recordTime, float currentTime)
    {
        // Both levelMissions and levelRecords are indexed by the same level and mission, so
        // out-of-range values throw here.
        LevelMissions levelMission = levelMissions[level];
        var currentMission = levelMission.missions[mission];

        List<LevelRecord.MissionRecord> levelMissionRecords = levelRecords[level].missionRecord;
        LevelRecord.MissionRecord missionRecord = levelRecords[level].missionRecord[mission];

        //unlock next mission
        if (mission + 1 < levelMissionRecords.Count)
        {
            // Only the next mission is made interactable; its unlocked flag is set when that
            // mission itself is completed.
            levelMissionRecords[mission + 1].interactable = true;
        }
        //if mission is last unlockt level
        else
        {
            // Completing the last mission marks the level completed, whatever the star total.
            levelRecords[level].levelCompleted = true;
        }

        // unlocked here marks the mission as completed, which is what IsMissionCompleted checks.
        missionRecord.unlocked = true;
        missionRecord.interactable = true;
        if (recordTime < missionRecord.record)
        {
            missionRecord.record = recordTime;
            // Stars are only recomputed when the record improves. Example: currentTime 20 against
            // a mission recordTime of 30 gives 20/30*3 = 2 stars, and currentTime 40 gives 4,
            // clamped to 3.
            missionRecord.starsScore = Mathf.Clamp(Mathf.RoundToInt((currentTime / currentMission.recordTime) * 3), 0, 3);
        }

        // The level counts as done once the star total reaches starsToComplete and every mission
        // in it is unlocked.
        if (levelMission.starsToComplete - GetTotalStars(level) <= 0 && IsMissionCompleted(levelMissionRecords))
        {
            //unlock next level
            if (level + 1 < levelRecords.Count)
            {
                levelRecords[level + 1].unlocked = true;
                // The next level's first mission must be made interactable too, or the level opens
                // with nothing playable.
                levelRecords[level + 1].missionRecord[0].interactable = true;
            }

            float levelRecordTime = GetLevelRecord(level);
            if (levelRecordTime < levelRecords[level].levelRecord)
            {
                levelRecords[level].levelRecord = levelRecordTime;
                // The cast to long drops the fraction: records 10.5 and 20 average 15.25 and
                // report 15. SaveHighScore receives the result.
                Social.ReportScore((long)levelRecords[level].levelRecord, SocialManager.instance.GetLeaderBoardID(GameData.instance.highScorePrefix + level.ToString()), SaveHighScore);
            }
        }

        AnalyticsManager.instance.CreateEvent("Level completed", "Level: " + level + "Mission: " + mission);

        // The progress value is level times mission, for example 6 for level 2 mission 3, and 0
        // whenever level or mission is 0.
        AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.CompleteLevel, level * mission);
        // Saves after all the record changes above.
        Save();
    }

    public void SaveHighScore(bool _success)
    {
        if (_success == true)
        {
            Debug.Log("---------saved highScore---------");
        }
    }

    public void StartNextMission()
    {
        MenuManager.instance.CloseAllMenus();
        // Moves on to the next mission in the level, else the first mission of the next level if
        // it is unlocked, else the main menu.
        if (currentMissions + 1 < levelRecords[currentLevel].missionRecord.Count)
        {
            currentMissions++;
            LoadingScreen.instance.Load(GameData.instance.gameSceneName);
        }
        else if (currentLevel + 1 < levelRecords.Count && levelRecords[currentLevel + 1].unlocked)
        {
            currentLevel++;
            currentMissions = 0;
            LoadingScreen.instance.Load(GameData.instance.gameSceneName);
        }
        else
        {
            LoadingScreen.instance.Load(GameData.instance.mainMenuSceneName);
        }
    }

    /// <summary>
    /// An empty list returns true.
    /// </summary>
    public bool IsMissionCompleted(List<LevelRecord.MissionRecord> missionRecords)
    {
        foreach (var missionRecord in missionRecords)
        {
            if (!missionRecord.unlocked)
                return false;
        }
        return true;
    }

    public void StartMission(int level, int missionIndex)
    {
        MenuManager.instance.CloseAllMenus();
        currentMissions = missionIndex;
        currentLevel = level;
        LoadingScreen.instance.Load(GameData.instance.gameSceneName);
    }

    public Mission GetMission()
    {
        return levelMissions[currentLevel].missions[currentMissions];
    }

    public Mission GetMission(int level, int missionIndex)
    {
        return levelMissions[level].missions[missionIndex];
    }

    public float GetMissionRecord()
    {
        return levelRecords[currentLevel].missionRecord[currentMissions].record;
    }

    public float GetMissionRecord(int level, int mission)
    {
        return levelRecords[level].missionRecord[mission].record;
    }

    public int GetNeededStars(int level)
    {
        // Clamped at zero, so a star total above the threshold still reports 0 needed.
        int neededStars = Mathf.Max(levelMissions[level].starsToComplete - GetTotalStars(level), 0);
        return neededStars;
    }

    public int GetTotalStars(int level)
    {
        List<LevelRecord.MissionRecord> missionRecords = levelRecords[level].missionRecord;
        int totalStars = 0;
        for (int i = 0; i < missionRecords.Count; i++)
        {
            totalStars += missionRecords[i].starsScore;
        }

        return totalStars;
    }

    /// <summary>
    /// Returns the average of the mission records, for example 10 and 30 give 20. An empty list
    /// gives 0/0, which is NaN for floats.
    /// </summary>
    public float GetLevelRecord(int level)
    {
        List<LevelRecord.MissionRecord> missionRecords = levelRecords[level].missionRecord;
        float totalLevelTime = 0;
        for (int i = 0; i < missionRecords.Count; i++)
        {
            totalLevelTime += missionRecords[i].record;
        }

        return totalLevelTime / missionRecords.Count;
    }

    public void Save()
    {
        // The whole record list is written as one XML string under a single key.
        PlayerPrefs.SetString("LevelRecord", SerializeToString.XmlSerializeToString(levelRecords));
    }

    public void Load()
    {
        levelRecords = SerializeToString.XmlDeserializeFromString<List<LevelRecord>>(PlayerPrefs.GetString("LevelRecord"));

        // A null result from deserialization falls back to fresh default records, which are saved
        // at once.
        if (levelRecords == null)
            CreateDefaultMissions();
    }

    /// <summary>
    /// Builds one LevelRecord per LevelMissions entry, in the same order. Only level 0 is unlocked
    /// and only its mission 0 is interactable, and every record time starts at float.MaxValue so
    /// the first real time beats it.
    /// </summary>
    void CreateDefaultMissions()
    {
        levelRecords = new List<LevelRecord>();

        for (int i = 0; i < levelMissions.Count; i++)
        {
            LevelMissions levelMission = levelMissions[i];
            LevelRecord levelRecord = new LevelRecord();
            levelRecord.levelRecord = float.MaxValue;

            if (i == 0)//we need to unlock a first level
                levelRecord.unlocked = true;

            levelRecord.missionRecord = new List<LevelRecord.MissionRecord>();
            for (int j = 0; j < levelMission.missions.Length; j++)
            {
                LevelRecord.MissionRecord missionRecord = new LevelRecord.MissionRecord();
                if (i == 0 && j == 0)//we need to unlock a first mission
                    missionRecord.interactable = true;
                missionRecord.record = float.MaxValue;
                missionRecord.missionIndex = j;
                levelRecord.missionRecord.Add(missionRecord);
            }

            levelRecords.Add(levelRecord);
        }

        Save();
    }

    [Serializable]
    public class LevelMissions
    {
        public Mission[] missions;
        public int starsToComplete;
    }

    [Serializable]
    public class LevelRecord
    {
        [Serializable]
        public class MissionRecord
        {
            public int missionIndex;
            /// <summary>
            /// Best time, where lower is better; the defaults built by CreateDefaultMissions
            /// replace -1 with float.MaxValue.
            /// </summary>
            public float record = -1;
            /// <summary>
            /// Kept between 0 and 3 by CompleteMission.
            /// </summary>
            public int starsScore;
            public bool interactable;
            public bool unlocked;
        }

        public List<MissionRecord> missionRecord;
        public bool unlocked;
        public bool levelCompleted;
        public float levelRecord;
    }
}
