/*
 * Checks GameData. SetCar and AddMoney each announce a change. Choices survive Save and Load.
 * Coins and money never go below zero, and free coins depend on elapsed time.
 */
using System;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameDataTests
{
    [Fact]
    public void ChoicesAreAnnouncedSavedAndLoaded()
    {
        Player.Boot();
        var data = GameData.instance;
        int changes = 0;
        data.gameDataChanged = () => changes++;
        data.SetCar(1);
        data.AddMoney(250);
        Assert.Equal(2, changes);
        data.purchasedCars.Add(1);
        data.vibration = false;
        data.invertControls = 1;
        data.Save();
        // Every field is cleared, purchasedCars even to null, so Load has to rebuild all of them.
        data.currentCarNumber = data.invertControls = data.totalmoney = 0;
        data.purchasedCars = null;
        data.vibration = true;
        data.Load();
        Assert.Equal((1, 1, 250, false, 1), (data.currentCarNumber, data.invertControls, data.totalmoney, data.vibration, data.purchasedCars[0]));
    }

    [Fact]
    public void CoinsAndMoneyNotBelowZeroFreeCoinsByTime()
    {
        Engine.Reset();
        Scenes.Register();
        PlayerPrefs.SetInt("totalCoints", 1);
        // The last free-coin date is stored as a file-time string, here 11 days in the past.
        PlayerPrefs.SetString("freeCoinsDate", DateTime.Now.AddDays(-11).ToFileTime().ToString());
        SceneManager.LoadScene(0);
        Engine.Run(0.1f);
        var data = GameData.instance;
        // Booting with 1 saved coin and that old date gives 3 coins.
        Assert.Equal(3, data.totalCoins);
        data.totalCoins = 0;
        Player.Run(600);
        // Ten minutes of play with zero coins adds no coin.
        Assert.Equal(0, data.totalCoins);
        data.totalCoins = 80;
        Assert.False(data.LastTimeFreeCoin());
        data.totalCoins = 0;
        Assert.True(data.LastTimeFreeCoin());
        data.AddFreeCoin();
        // LastTimeFreeCoin is false at 80 coins and true at 0. After AddFreeCoin it is false
        // again.
        Assert.Equal((1, false), (data.totalCoins, data.LastTimeFreeCoin()));
        data.totalCoins = -4;
        data.AddMoney(-10);
        // Setting -4 coins and adding -10 to money from zero both end at 0.
        Assert.Equal((0, 0), (data.totalCoins, data.totalmoney));
    }
}
