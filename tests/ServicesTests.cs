/*
 * Checks that menu, level and purchase events reach Unity Analytics and the GoogleAnalyticsV4 hit
 * list, that SocialManager maps ids both ways per platform, and that an empty XML string
 * deserializes to null.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.Analytics;
using WelbeVel.Menus;
using WelbeVel.Serialize;
using Xunit;

public class ServicesTests
{
    [Fact]
    public void MenusLevelsAndUserDataReachBothAnalytics()
    {
        Player.Boot();
        MenuManager.instance.OpenMenu("Shop");
        LevelManager.instance.CompleteMission(0, 0, 20, 40);
        AnalyticsManager.instance.Transaction("money_5000", 1.99m, "USD");
        AnalyticsManager.instance.Transaction(Gender.Female);
        AnalyticsManager.instance.SetUserBirthYear(1990);
        // The main menu opened at boot is logged before Shop, and the level label joins level and
        // mission numbers with no separator.
        Assert.Equal(new[] { "menus: menus=Main", "menus: menus=Shop", "Level completed: Level completed=Level: 0Mission: 0",
            "transaction: money_5000 1.99 USD", "gender: Female", "birth year: 1990" }, Analytics.events);
        // Only menu and level events reach GoogleAnalyticsV4; the menu also sends a screen hit,
        // and transactions and user data are absent from the last three hits.
        Assert.Equal(new[] { "event: menus/Shop", "screen: Shop", "event: Level completed/Level: 0Mission: 0" }, GoogleAnalyticsV4.instance.hits.TakeLast(3));
    }

    [Fact]
    public void SocialIdsMapBothWays()
    {
        Player.Boot();
        var s = SocialManager.instance;
        // The default platform prefixes ids with "CgkI_"; a leaderboard id has no achievement
        // global id, so that lookup gives an empty string.
        Assert.Equal(("CgkI_level_1", "CgkI_park_5", "park_5", ""),
            (s.GetLeaderBoardID("level_1"), s.GetAchievementID("park_5"), s.GetAchievementGlobalID("CgkI_park_5"), s.GetAchievementGlobalID("CgkI_level_1")));
        // On iPhone the prefix changes to "ios_" in both directions.
        Engine.platform = RuntimePlatform.IPhonePlayer;
        Assert.Equal(("ios_park_5", "park_5"), (s.GetAchievementID("park_5"), s.GetAchievementGlobalID("ios_park_5")));
    }

    [Fact]
    public void EmptyStringDeserializesToDefault()
    {
        Engine.Reset();
        Assert.Null(SerializeToString.XmlDeserializeFromString<AudioManager.AudioManagerData>(""));
    }
}
