/*
 * Tests in-app purchase flows: successful coin and money packs with their messages, the RateMe
 * prompt and the no-ads flag; a declined payment; an unrecognized product; and restore being
 * limited to Apple platforms.
 */
using Example;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using WelbeVel.Menus;
using Xunit;

public class ShopTests
{
    [Fact]
    public void PaidPacksGiveCoinsMoneyNoAdsAndRateMe()
    {
        Player.Boot();
        MenuManager.instance.OpenMenu("Shop");
        Player.StartMission(0, 0);
        LoadingScreen.instance.Load(GameData.instance.mainMenuSceneName);
        // The purchases happen after a round trip through a mission and back to the main menu
        // scene.
        Player.RunUntil("MainMenu");
        MenuManager.instance.OpenMenu("Shop");
        // PayForTest makes the following purchases succeed; the next test omits it and gets
        // PaymentDeclined.
        UnityPurchasing.PayForTest();
        Object.FindObjectOfType<IAPCoinsProductButton>().OnPointerClick(new PointerEventData());
        var message = MenuManager.instance.menus[2].menu.GetComponent<MessageMenu>();
        // The coin balance rises from its boot value of 5 to 15 for the 10 rewind pack.
        Assert.Equal(("You have received 10 rewind", 15), (message.message, GameData.instance.totalCoins));
        Object.FindObjectOfType<IAPMoneyProductButton>().OnPointerClick(new PointerEventData());
        Assert.Equal(("You have received $5000", 5000), (message.message, GameData.instance.totalmoney));
        // After the money pack the RateMe menu is current, achievement 4's notification has been
        // shown, ads are off and the noAds preference is 1.
        Assert.Equal(("RateMe", true, false, 1), (MenuManager.instance.currentMenu.name, AchievementsManager.instance.achievements[4].notificationShown, LoadingScreen.instance.EnableAd, PlayerPrefs.GetInt("noAds")));
    }

    [Fact]
    public void UnpaidShowsTheErrorAndButtonStaysUsable()
    {
        Player.Boot();
        var menus = MenuManager.instance;
        menus.OpenMenu("Shop");
        var button = Object.FindObjectOfType<IAPCoinsProductButton>();
        button.OnPointerClick(new PointerEventData());
        var failed = menus.currentMenu;
        Assert.Equal(("PurchaseFailed", "Fail to purchase product. PurchaseFailureReason:PaymentDeclined", 5),
            (failed.name, failed.menu.GetComponent<MessageMenu>().message, GameData.instance.totalCoins));
        menus.CloseCurrentMenu();
        button.OnPointerClick(new PointerEventData());
        // After the failure menu is closed, a second click opens it again, so the button is not
        // left locked.
        Assert.Equal("PurchaseFailed", menus.currentMenu.name);
    }

    [Fact]
    public void UnknownProductIsReportedAndGivesNothing()
    {
        Player.Boot();
        string unknown = null;
        IAPManagers.instance.onUnrecognizedPurchase.AddListener((error, id) => unknown = id);
        var gems = new Product(new ProductDefinition("gems", ProductType.Consumable), true);
        // An unknown product is still reported as Complete, with its id sent to
        // onUnrecognizedPurchase.
        Assert.Equal(PurchaseProcessingResult.Complete, IAPManagers.instance.ProcessPurchase(new PurchaseEventArgs(gems)));
        // The unknown product grants no coins and leaves the menu on Main.
        Assert.Equal(("gems", 5, "Main"), (unknown, GameData.instance.totalCoins, MenuManager.instance.currentMenu.name));
    }

    [Fact]
    public void RestoreOnlyOnApple()
    {
        Player.Boot();
        var log = new System.IO.StringWriter();
        var stdout = System.Console.Out;
        // Console output is captured to read what RestorePurchases logs on each platform.
        System.Console.SetOut(log);
        IAPManagers.instance.RestorePurchases();
        Engine.platform = RuntimePlatform.IPhonePlayer;
        IAPManagers.instance.RestorePurchases();
        System.Console.SetOut(stdout);
        // The default Android call logs that restore is not supported; the iPhone call logs the
        // restore result, and (.|\n)* lets the pattern span the lines between.
        Assert.Matches("supported.*Android(.|\n)*continuing: False", log.ToString());
    }
}
