/*
 * Boots from scene 0 and checks the loading slider, sign-in, achievement sync, the startup screen
 * hit and the main menu. Then it reloads the first scene to check that persistent objects and
 * handlers are not duplicated.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-in world is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartupTests
{
    [Fact]
    public void BootShowsTheLogoSignsInAndLoadsTheMainMenu()
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Run(0.5f);
        Slider slider = Object.FindObjectOfType<Initialization>().slider;
        // Half a second in, the slider is partway, between 0.2 and 0.4, and the user is not yet
        // signed in.
        Assert.InRange(slider.value, 0.2f, 0.4f);
        Assert.False(Social.localUser.authenticated);

        Player.RunUntil("MainMenu");

        Assert.Equal(1, slider.value);
        Assert.True(Social.localUser.authenticated);
        Assert.NotNull(AchievementsManager.instance.SyncedAchievements);
        Assert.Contains("screen: Game Started Up", GoogleAnalyticsV4.instance.hits);
        Assert.Equal("Main", WelbeVel.Menus.MenuManager.instance.currentMenu.name);
        SceneManager.LoadScene(0);
        Engine.Step(0.1f);
        new GameObject().AddComponent<AchievementsManager>();
        // Reloading scene 0 and adding another AchievementsManager still leaves one GameData and
        // one onSceneChanged handler.
        Assert.Equal((1, 1), (Object.FindObjectsOfType(typeof(GameData)).Length, LoadingScreen.instance.onSceneChanged.GetInvocationList().Length));
    }
}
