/*
 * Checks achievement progress end to end. Points are kept per achievement, saved as they change,
 * clamped at a cap with a single notification, and reported to Social under a "CgkI_" id only once
 * the game has reached the main menu. The state in Social is then synced back into per-achievement
 * states and a count of rewards to claim. Every test resets the engine first, so no progress
 * carries over between them.
 */
using System;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using Xunit;
using State = AchievementsManager.AchievementState;
using Type = AchievementsManager.AchievementsType;

public class AchievementsTests
{
    /// <summary>
    /// Gives the percent reported for the id, or -1 if it was never reported. The LoadAchievements
    /// callback has to run before the call returns, because all is read straight away.
    /// </summary>
    static double Reported(string id)
    {
        IAchievement[] all = null;
        Social.LoadAchievements(a => all = a);
        IAchievement found = Array.Find(all, a => a.id == "CgkI_" + id);
        return found == null ? -1 : found.percentCompleted;
    }

    [Fact]
    public void ProgressByTypeIsReportedAndSaved()
    {
        Player.Boot();
        var m = AchievementsManager.instance;
        m.ProgressAchievement(Type.ParkCar, 2);
        Assert.Equal((2, 0, 2d), (m.achievements[0].points, m.achievements[1].points, Reported("park_5")));
        // Zeroing the points in memory and then loading shows that ProgressAchievement saved the 2
        // on its own, without a Save call.
        m.achievements[0].points = 0;
        m.Load();
        Assert.Equal(2, m.achievements[0].points);
    }

    [Fact]
    public void ClampedWithOneNotification()
    {
        Player.Boot();
        var m = AchievementsManager.instance;
        int shown = 0;
        m.onNotification = a => shown++;
        // 25 TakeDamage points stop at the cap of 10. The next point, at the cap, must not notify
        // again, so shown stays 1.
        m.ProgressAchievement(Type.TakeDamage, 25);
        Assert.Equal(10, m.achievements[2].points);
        m.ProgressAchievement(Type.TakeDamage, 1);
        Assert.Equal(1, shown);
    }

    [Fact]
    public void ReportedOnlyWhenSignedIn()
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene(0);
        // A single 0.1 s step loads the game without reaching the main menu, so the ParkCar point
        // made here is not reported.
        Engine.Step(0.1f);
        var m = AchievementsManager.instance;
        m.ProgressAchievement(Type.ParkCar, 1);
        Assert.Equal(-1, Reported("park_5"));
        Player.RunUntil("MainMenu");
        // Once the main menu is up, 250 DriveDistance points report 25 for drive_1000.
        m.ProgressAchievement(Type.DriveDistance, 250, true);
        Assert.Equal(25, Reported("drive_1000"));
        m.achievements[5].startPoints = 500;
        // After startPoints is raised to 500, the next 750 points report only 50.
        m.ProgressAchievement(Type.DriveDistance, 750, true);
        Assert.Equal(50, Reported("drive_1000"));
    }

    [Fact]
    public void SyncGivesStatesAndRewardsToClaim()
    {
        Player.Boot();
        var m = AchievementsManager.instance;
        m.ProgressAchievement(Type.BuyIAP, 1, true);
        m.ProgressAchievement(Type.RewindTime, 1, true);
        m.ProgressAchievement(Type.DriveDistance, 500, true);
        m.achievements[1].rewardClaimed = true;
        Social.ReportProgress("CgkI_other", 100, ok => { });
        SocialManager.instance.achievementBoard.Add(new LeaderBoard { Global_ID = "old", Android_ID = "CgkI_old" });
        Social.ReportProgress("CgkI_old", 100, ok => { });
        // The claimed reward on achievements[1], an id with no board entry ("other") and a board
        // entry with no local achievement ("old") test how the sync filters. Only the three local
        // achievements may come back, and one reward is left to claim.
        var (toClaim, loaded) = (-1, false);
        m.onAchievementsToClaim = n => toClaim = n;
        m.OnAchievementsLoaded = () => loaded = true;
        m.GetSocialAchievements();
        Assert.Equal((true, 1), (loaded, toClaim));
        Assert.Equal(new[] { ("buy_iap", State.UNLOCKED), ("rewind_1", State.UNLOCKED), ("drive_1000", State.REVEALED) },
            m.SyncedAchievements.ConvertAll(s => (s.myAchievement.GlobalID, s.state)));
    }

    [Fact]
    public void SceneChangeReportsDistanceAndMinutes()
    {
        Player.Boot();
        AchievementsManager.instance.DrivenDistance = 300;
        Player.Run(125);
        LevelManager.instance.StartMission(0, 0);
        // About two minutes of play and 300 driven reach Social only when a mission starts, which
        // changes the scene. The scene change reports 30 for drive_1000 and 20 for play_10, and
        // saves the distance total.
        Assert.Equal((30d, 20d, 300f), (Reported("drive_1000"), Reported("play_10"), PlayerPrefs.GetFloat("TotalDistanceDriven")));
    }
}
