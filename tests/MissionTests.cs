/*
 * Plays missions through the game's own managers. Starting a mission loads ParkingGame with the
 * chosen car and a countdown. Parking in each spot moves on to the next until the mission
 * completes, which pays, scores stars and unlocks the next mission. Running out of time or health
 * fails it, and a rewind can spend a coin to get the timer and health back. Every test boots
 * afresh.
 */
using Example;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using WelbeVel.Menus;
using Xunit;

public class MissionTests
{
    static GameManager.GameState State
    {
        get { return GameManager.instance.state.currentState; }
    }

    /// <summary>
    /// Gets T from the menu at that index. In ParkingGame, 0 is the failed menu, 1 the completed
    /// menu and 2 the message menu.
    /// </summary>
    static T Menu<T>(int index)
    {
        return MenuManager.instance.menus[index].menu.GetComponent<T>();
    }

    /// <summary>
    /// Mission 0-0 has two spots, so two parks complete it.
    /// </summary>
    static void Finish()
    {
        Player.StartMission(0, 0);
        Player.Park();
        Player.Park();
    }

    [Fact]
    public void StartingAMissionLoadsItWithTheChosenCarThenCountsDown()
    {
        Player.Boot();
        GameData.instance.SetCar(1);
        AudioSource music = AudioManager.instance.musicAudioSource;
        Assert.True(music.isPlaying);

        LevelManager.instance.StartMission(0, 1);
        Assert.False(music.isPlaying);
        // Starting a mission stops the menu music and shows a video ad before the scene loads.
        Assert.Contains("video", Advertisement.shown);
        Player.RunUntil("ParkingGame");

        GameManager game = GameManager.instance;
        Mission mission = game.currentMissions;
        // The running mission is a copy, not LevelManager's own object. Indexes start at zero, so
        // (0, 1) is named "Mission 1-2".
        Assert.NotSame(LevelManager.instance.GetMission(0, 1), mission);
        Assert.Equal("Mission 1-2", mission.name);
        Assert.True(mission.parkSpot[0].gameObject.activeSelf);
        Assert.False(mission.parkSpot[1].gameObject.activeSelf);
        Assert.Equal("Pickup", game.currentCar.name);
        Assert.Same(game.currentCar.cameraSettings[0].target, Camera.main.GetComponent<CarCameras>().target);
        Assert.Equal(GameManager.GameState.GameStartUp, State);
        // Only the first spot is active, car 1 is the Pickup, and input stays off during
        // GameStartUp.
        Assert.True(game.currentCar.axisCarController.disableInput);

        Player.Run(3.5f);
        Assert.Equal(GameManager.GameState.GameInProgress, State);
        Assert.False(game.currentCar.axisCarController.disableInput);
        Assert.Same(game.gameMusic, music.clip);
        Assert.True(music.isPlaying);
        Assert.InRange(GameHud.instance.timerUI.time, 59, 59.99f);
        // After the 3.5 s countdown, play begins. Input comes on, the game music plays, the 60 s
        // timer has started ticking and gear arrow 3 is lit.
        Assert.True(GameHud.instance.gearShiftArrows[3].activeSelf);
    }

    [Fact]
    public void ParkingInASpotMovesToTheNext()
    {
        Player.Boot();
        Player.StartMission(0, 0);
        Mission mission = GameManager.instance.currentMissions;

        Player.Park();

        Assert.False(mission.parkSpot[0].gameObject.activeSelf);
        Assert.True(mission.parkSpot[1].gameObject.activeSelf);
        Assert.Equal("1/2", GameHud.instance.objectiveText.text);
        Assert.Same(mission.parkSpot[1].transform, GameHud.instance.spotFinder.worldObject);
        Assert.False(GameHud.instance.parkTimer.gameObject.activeSelf);
        Assert.Equal(0, GameHud.instance.parkTimer.GetComponent<Image>().color.a);
        // Spot 0 is hidden, spot 1 is shown and the finder points at it. The objective reads 1/2,
        // the park timer is hidden and faded to alpha 0, and one ParkCar point is added.
        Assert.Equal(1, AchievementsManager.instance.achievements.Find(a => a.type == AchievementsManager.AchievementsType.ParkCar).points);
    }

    [Fact]
    public void TheSpotTellsWrongWayPartlyInNotInAndTheGearBeforeTheTimerTicks()
    {
        Player.Boot();
        Player.StartMission(0, 0);
        ParkSpot spot = GameManager.instance.currentMissions.currentParkSpot;
        Material lines = spot.meshRenderer[0].sharedMaterial;
        ParkTimer timer = GameHud.instance.parkTimer;
        Image image = timer.GetComponent<Image>();
        // Gear 3 keeps the park timer idle while the spot's checks are tried. The shift to 0 near
        // the end is what starts the timer.
        Player.Car.axisCarController.inputGear = 3;

        Player.DriveInto(spot, false);
        Assert.Same(timer.wrongParking, image.sprite);
        // Facing the wrong way shows the wrongParking sprite and turns the lines to
        // badParkedColor.
        Assert.Equal(spot.badParkedColor, lines.GetColor("_Color"));

        Player.Leave(spot);
        Assert.Equal(spot.notParkedColor, lines.GetColor("_Color"));
        Assert.True(spot.ParkingText.activeSelf);
        // Leaving brings back notParkedColor and shows both the parking text and the spot finder.
        Assert.True(GameHud.instance.spotFinder.gameObject.activeSelf);

        Player.DriveInto(spot, true);
        Assert.Equal(spot.goodParkedColor, lines.GetColor("_Color"));
        Assert.True(GameHud.instance.gearShiftArrows[0].activeSelf);
        // Facing the spot's way in gear 3 turns the lines good and lights arrow 0, but the timer
        // stays idle.
        Assert.False(timer.isCounting);

        Engine.TriggerExit(Player.Car.GetComponent<Collider>(), spot.ParkHitBox[2].gameObject);
        Engine.Step(0.1f);
        // Leaving only hit box 2 turns the park bad again, so being inside the spot trigger alone
        // is not enough.
        Assert.Equal(spot.badParkedColor, lines.GetColor("_Color"));

        Player.DriveInto(spot, true);
        Player.Car.axisCarController.inputGear = 0;
        Player.Run(0.6f);
        Assert.True(timer.isCounting);
        // Entering again and shifting to 0 starts the countdown within 0.6 s, which shows
        // timeSprites[1].
        Assert.Same(timer.timeSprites[1], image.sprite);
    }

    [Fact]
    public void FinishingPaysShowsTheTimeAndStarsAndUnlocksTheNextMission()
    {
        Player.Boot();
        Finish();

        MissionCompletedMenu menu = Menu<MissionCompletedMenu>(1);
        Assert.Same(menu.gameObject, MenuManager.instance.currentMenu.menu);
        Assert.Equal("$500", menu.reward.text);
        Assert.Equal(500, GameData.instance.totalmoney);
        Assert.Equal(menu.currentTime.text, menu.yourBestTime.text);
        Assert.True(menu.stars[2].activeSelf);
        LevelManager.LevelRecord level = LevelManager.instance.levelRecords[0];
        Assert.True(level.missionRecord[1].interactable);
        Assert.Equal(3, level.missionRecord[0].starsScore);
        // It is the first finish, so the best time equals the current time. The record with 3
        // stars is saved as XML under LevelRecord.
        Assert.Contains("<starsScore>3</starsScore>", PlayerPrefs.GetString("LevelRecord"));

        LevelManager.instance.StartNextMission();
        Player.RunUntil("ParkingGame");
        // The next mission after 0-0 is 0-1, named "Mission 1-2".
        Assert.Equal("Mission 1-2", GameManager.instance.currentMissions.name);
    }

    [Fact]
    public void RecordsStarsAndTheNextLevelFollowTheLevelRules()
    {
        Player.Boot();
        LevelManager levels = LevelManager.instance;

        levels.CompleteMission(0, 1, 10, 5);
        levels.CompleteMission(0, 0, 30, 10);
        Assert.True(levels.levelRecords[0].levelCompleted);
        Assert.Equal(2, levels.GetNeededStars(0));
        // Completing both missions finishes level 0 but does not yet unlock level 1. Two stars are
        // still needed.
        Assert.False(levels.levelRecords[1].unlocked);

        levels.CompleteMission(0, 0, 35, 40);
        // 35 does not replace the record of 30, so lower values win.
        Assert.Equal(30, levels.GetMissionRecord(0, 0));
        Assert.Equal(2, levels.GetNeededStars(0));

        levels.CompleteMission(0, 0, 20, 40);
        Assert.True(levels.levelRecords[1].unlocked);
        Assert.True(levels.levelRecords[1].missionRecord[0].interactable);
        // Only the run with 20 unlocks level 1 and its first mission, and 15 goes to level 0's
        // leaderboard.
        Assert.Equal(15, Social.scores["CgkI_level_0"]);

        levels.currentMissions = 1;
        levels.StartNextMission();
        Assert.Equal(1, levels.currentLevel);
        // Going on from mission index 1 of level 0 leads to mission 0 of level 1.
        Assert.Equal(0, levels.currentMissions);
    }

    [Fact]
    public void EveryFourthFinishAsksForARatingAndTheLastMissionLeadsToTheMenu()
    {
        Player.Boot();
        PlayerPrefs.SetInt("rateMe", 3);
        Player.StartMission(1, 0);
        Player.Park();
        Player.Park();

        Assert.Equal("RateMe", MenuManager.instance.currentMenu.name);
        // A count of 3 makes this finish the fourth, which opens RateMe and resets the count to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("rateMe"));

        LevelManager.instance.StartNextMission();
        Player.RunUntil("MainMenu");
        // Mission 1-0 has no next mission, so StartNextMission goes back to the main menu.
        Assert.Equal("MainMenu", Engine.sceneName);
    }

    [Fact]
    public void RunningOutOfTimeFailsTheMission()
    {
        Player.Boot();
        Player.StartMission(0, 0);

        GameHud.instance.timerUI.time = 0.5f;
        Player.Run(1);

        Assert.Equal("MissionFailed", MenuManager.instance.currentMenu.name);
        Assert.Equal("Out Of Time!", Menu<MissionFailedMenu>(0).missionFailText.text);
        Assert.Equal(GameManager.GameState.GameOver, State);
        Assert.Equal(0, GameManager.instance.clock.localTimeScale);
        // With 0.5 s left, one second runs the timer out. The mission fails with "Out Of Time!",
        // the state is GameOver, and both the global clock and Time.timeScale stop at 0.
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void RewindSpendsACoinAndGivesBackTheTimerAndTheCarsHealth()
    {
        Player.Boot();
        Player.StartMission(0, 0);
        Player.Run(1.5f);
        GameObject wall = new GameObject("Wall");
        for (int i = 0; i < 4; i++)
        {
            Player.Hit(wall);
            Player.Run(0.6f);
        }
        // 1.5 s of play first leaves history to rewind to. Four hits 0.6 s apart, each past the
        // cooldown, take health from 2 to 0 at 0.5 a hit.
        Assert.Equal("Too Much Damage!", Menu<MissionFailedMenu>(0).missionFailText.text);
        float failedAt = GameHud.instance.timerUI.time;
        CameraFilterPack_TV_VHS vhs = Camera.main.GetComponent<CameraFilterPack_TV_VHS>();

        GameHud.instance.Rewind();
        Assert.Equal(4, GameData.instance.totalCoins);
        Assert.Equal(GameManager.GameState.GameRewind, State);
        Assert.Null(MenuManager.instance.currentMenu);
        // Rewind leaves 4 coins, closes the failed menu and turns on the VHS filter while it
        // rewinds.
        Assert.True(vhs.enabled);

        Player.Run(2.1f);
        Assert.Equal(GameManager.GameState.GameStartUp, State);
        Assert.False(vhs.enabled);
        Assert.InRange(GameHud.instance.timerUI.time, failedAt + 1.5f, 60);
        // After 2.1 s the rewind ends in GameStartUp. The timer is back at least 1.5 s above where
        // the mission failed, health is at least 0.5 again, and one RewindTime point is added.
        Assert.InRange(Player.Car.health, 0.5f, 2);
        Assert.Equal(1, AchievementsManager.instance.achievements.Find(a => a.type == AchievementsManager.AchievementsType.RewindTime).points);

        Player.Run(3.5f);
        // A fresh 3.5 s countdown follows before play resumes.
        Assert.Equal(GameManager.GameState.GameInProgress, State);
    }

    [Fact]
    public void RewindNeedsACoinAndAnUnfinishedMission()
    {
        Player.Boot();
        Player.StartMission(0, 0);
        GameData.instance.totalCoins = 0;
        GameHud.instance.Rewind();
        // With no coin, Rewind changes nothing.
        Assert.Equal(GameManager.GameState.GameInProgress, State);

        GameData.instance.totalCoins = 1;
        Player.Park();
        Player.Park();
        GameHud.instance.Rewind();
        Assert.Equal(GameManager.GameState.GameOver, State);
        // After the mission is complete (GameOver), Rewind is refused and the coin is kept.
        Assert.Equal(1, GameData.instance.totalCoins);
    }

    [Fact]
    public void TheRewardVideoPaysOnlyWhenWatched()
    {
        Player.Boot();
        Finish();
        MissionCompletedMenu menu = Menu<MissionCompletedMenu>(1);

        menu.ShowRewardVideo();
        Assert.Equal(1000, GameData.instance.totalmoney);
        // A watched video raises money from 500 to 1000 and changes the reward label to $750.
        Assert.Equal("$750", menu.reward.text);

        Advertisement.result = ShowResult.Skipped;
        menu.ShowRewardVideo();
        Advertisement.result = ShowResult.Failed;
        menu.ShowRewardVideo();
        Assert.Equal(1000, GameData.instance.totalmoney);
        // Skipped and failed videos pay nothing, and a failure shows a message in menu 2.
        Assert.Equal("Unable to show the video", Menu<MessageMenu>(2).message);
    }
}
