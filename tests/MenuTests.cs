/*
 * Checks MenuManager. Opening a menu runs its enter effects and its scripts' MenuActive. Closing
 * runs its leave effects and MenuInActive, then goes back along a history of open menus and
 * restores the time scale. MessageBox opens the menu of its message type and runs the action that
 * was clicked, once.
 */
using Example;
using UnityEngine;
using WelbeVel.Menus;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// A menu script that counts how often MenuActive and MenuInActive are called.
    /// </summary>
    class Script : MonoBehaviour, IMenuActive, IMenuInActive
    {
        public int on, off;
        public void MenuActive() { on++; }
        public void MenuInActive() { off++; }
    }

    [Fact]
    public void ShopOpensWithItsEffectsAndClosesBackToMain()
    {
        Player.Boot();
        var menus = MenuManager.instance;
        var logo = new GameObject();
        var shop = menus.menus[1];
        shop.menuActive = new[] { new MenuManager.ObjectEffect { gameObject = logo } };
        // Opening the menu deactivates logo, since enable is false by default, and closing it
        // activates logo again.
        shop.menuInActive = new[] { new MenuManager.ObjectEffect { gameObject = logo, enable = true } };
        var script = shop.menu.AddComponent<Script>();
        menus.OpenMenu("Shop");
        // Closing a name that is not open, "None", leaves the Shop open.
        menus.CloseMenu("None");
        Assert.Equal((true, false, 1, "Shop"), (shop.menu.activeSelf, logo.activeSelf, script.on, menus.currentMenu.name));
        menus.CloseMenu("Shop");
        // Closing the Shop returns to Main.
        Assert.Equal((false, true, 1, "Main"), (shop.menu.activeSelf, logo.activeSelf, script.off, menus.currentMenu.name));
    }

    [Fact]
    public void CloseFollowsHistoryAndRestoresTimeScale()
    {
        Player.Boot();
        Player.StartMission(0, 0);
        var menus = MenuManager.instance;
        menus.OpenMenu("Message");
        menus.OpenMenu("RateMe", true);
        // With true, RateMe hides Message (menus[2]) and sets Time.timeScale to 0.
        Assert.Equal((false, 0f), (menus.menus[2].menu.activeSelf, Time.timeScale));
        menus.CloseCurrentMenu();
        Assert.Equal((true, "Message"), (menus.menus[2].menu.activeSelf, menus.currentMenu.name));
        menus.CloseCurrentMenu();
        // Closing steps back through the history, from RateMe to Message and then to none, and the
        // time scale returns to 1.
        Assert.Equal((true, 1f), (menus.currentMenu == null, Time.timeScale));
        menus.OpenMenu(0);
        menus.OpenMenu(1);
        menus.CloseAllMenus();
        // CloseAllMenus hides both menus and leaves the time scale at 1.
        Assert.Equal((true, false, 1f), (menus.currentMenu == null, menus.menus[0].menu.activeSelf || menus.menus[1].menu.activeSelf, Time.timeScale));
        menus.OpenMenu("Message");
        menus.OpenMenu("RateMe");
        menus.CloseMenu("Message");
        menus.CloseCurrentMenu();
        // Message is closed while RateMe is on top, which drops it from the history, so closing
        // RateMe leaves no menu.
        Assert.Equal((false, true), (menus.menus[2].menu.activeSelf, menus.currentMenu == null));
    }

    [Fact]
    public void MessageBoxOfItsTypeRunsTheClickedActionOnce()
    {
        Player.Boot();
        var menus = MenuManager.instance;
        int yes = 0, no = 0;
        var box = menus.MessageBox("Rate?", "Hi", MessageType.RateMe, () => yes++, () => no++);
        Assert.Equal(("RateMe", "Rate?", "Hi"), (menus.currentMenu.name, box.text.text, box.titelText.text));
        box.ConformClick();
        Assert.Equal("Main", menus.currentMenu.name);
        menus.MessageBox("Again?", MessageType.RateMe).CancelClick();
        // The second box was opened with no actions, so cancelling it runs none, and yes stays 1.
        // The first box's actions do not carry over.
        Assert.Equal((1, 0), (yes, no));
        Assert.Null(menus.MessageBox("?", (MessageType)9));
    }
}
