/*
 * Drives a stack of inspector-defined UI menus. Opening a menu activates it, applies its object
 * toggles, calls MenuActive on its IMenuActive components and sets Time.timeScale to the menu's
 * value. menusHistory holds the open menus with the current one at index 0. Closing returns to the
 * next entry, or restores the time scale captured before the first menu opened. Awake registers
 * message-box menus by MessageType and hides every menu, and MessageBox opens the menu for a type
 * and fills in its text and callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;
using UnityEngine.Events;
using WelbeVel;

namespace WelbeVel.Menus
{
    public class MenuManager : MonoBehaviour
    {
        public enum OnClickType
        {
            None, Diasable, Close
        }

        [Serializable]
        public class ObjectEffect
        {
            public GameObject gameObject;
            public bool enable;
        }

        [Serializable]
        public class Menu
        {
            public GameObject menu;
            public string name;
            /// <summary>
            /// The default of 0 pauses the game while this menu is on top.
            /// </summary>
            public float timeScale = 0;

            /// <summary>
            /// menuActive toggles are applied when the menu is shown, and menuInActive toggles when
            /// it is hidden.
            /// </summary>
            public ObjectEffect[] menuActive;
            public ObjectEffect[] menuInActive;
        }

        private class MessageWindowsInfo
        {
            public int index;
            public MessageMenu messageMenu;
        }

        public bool closeParentMenu = false;
        public bool saveMenuToHistory = true;
        /// <summary>
        /// A negative value opens no menu at Start.
        /// </summary>
        public int startupMenu = -1;
        public Menu[] menus;

        [NonSerialized]
        private static MenuManager _instance;

        public static MenuManager instance
        {
            get
            {
                // The instance is looked up lazily, so access before Awake still finds a scene
                // instance.
                if (_instance == null)
                    _instance = GameObject.FindObjectOfType<MenuManager>();
                return _instance;
            }
        }

        /// <summary>
        /// Index 0 is the current menu, and the entries below it are the menus to return to.
        /// </summary>
        private List<Menu> menusHistory = new List<Menu>();

        public Action<Menu> menuChanged;

        /// <summary>
        /// This is the time scale to restore once no tracked menu is open.
        /// </summary>
        private float resetTimeScale;

        private Dictionary<MessageType, MessageWindowsInfo> messagesWindows = new Dictionary<MessageType, MessageWindowsInfo>();

        protected void Awake()
        {
            // The first MenuManager to wake becomes the instance, and later ones do not replace
            // it.
            if (_instance == null)
            {
                _instance = this;
            }

            for (int i = 0; i < menus.Length; i++)
            {
                Menu menu = menus[i];
                MessageMenu messageMenu = menu.menu.GetComponent<MessageMenu>();

                if (messageMenu != null)
                {
                    // Only the first menu for each message type is registered, and duplicates are
                    // ignored.
                    if (!messagesWindows.ContainsKey(messageMenu.messageType))
                    {
                        messagesWindows.Add(messageMenu.messageType, new MessageWindowsInfo() { index = i, messageMenu = messageMenu });
                    }
                }

                if (menu.menu != null)
                {
                    menu.menu.SetActive(false);
                }
            }
        }

        // Use this for initialization
        protected void Start()
        {
            resetTimeScale = Time.timeScale;
            if (startupMenu >= 0)
                OpenMenu(startupMenu, closeParentMenu, saveMenuToHistory);
        }

        public void CloseAllMenus()
        {
            // The time scale is restored before the menus are hidden, and the whole history is
            // dropped.
            Time.timeScale = resetTimeScale;
            if (menus == null)
                return;

            foreach (var item in menus)
            {
                if (item.menu != null && item.menu.activeSelf)
                    SetMenuState(item, false);
            }

            menusHistory.Clear();
            MenuChanged(null);
        }

        public Menu OpenMenu(string name, bool closeParent = false, bool saveInHistory = true)
        {
            // FindIndex returns -1 when no Menu.name matches, and the other overload rejects that
            // as out of range.
            int index = System.Array.FindIndex(menus, m => m.name == name);
            return OpenMenu(index, closeParent, saveInHistory);
        }

        public Menu OpenMenu(int index, bool closeParent = false, bool saveInHistory = true)
        {
            if (index < 0 || index >= menus.Length)
                return null;

            // Reopening the current menu does nothing, so its effects do not run twice.
            if (currentMenu == menus[index])
                return currentMenu;

            // The time scale is only captured when the first menu opens. Example: game at 1, open
            // pause (0), then settings (0), and resetTimeScale stays 1.
            if (menusHistory.Count == 0)
            {
                resetTimeScale = Time.timeScale;
            }

            // closeParent hides the previous top menu but leaves it in the history.
            if (closeParent && menusHistory.Count != 0)
                SetMenuState(menusHistory[0], false);


            Menu menu = menus[index];

            SetMenuState(menu, true);
            MenuChanged(menu);

            Time.timeScale = menu.timeScale;

            // With saveInHistory false, the menu is shown but not tracked, so currentMenu and
            // CloseCurrentMenu ignore it.
            if (saveInHistory)
                AddMenusToHistory(menu);

            return menu;
        }

        public void CloseMenu(string name)
        {
            int index = -1;
            // This matches the menu GameObject's name, unlike OpenMenu(string), which matches
            // Menu.name.
            for (int i = 0; i < menus.Length; i++)
            {
                if (menus[i].menu.name == name)
                {
                    index = i;
                    break;
                }
            }
            CloseMenu(index);
        }

        public void CloseMenu(int index)
        {
            if (index < 0 || index >= menus.Length)
                return;

            Menu menu = menus[index];

            menu.menu.SetActive(false);
            SetMenuState(menu, false);
            RemoveMenuFromHistory(menu);


            if (menusHistory.Count != 0)
            {
                // After the removal, the new top menu is reshown and its time scale applies.
                Time.timeScale = menusHistory[0].timeScale;
                SetMenuState(menusHistory[0], true);
                MenuChanged(menusHistory[0]);
            }
            else
            {
                Time.timeScale = resetTimeScale;
                MenuChanged(null);
            }
        }

        public void CloseCurrentMenu()
        {
            if (menusHistory.Count != 0)
            {
                SetMenuState(menusHistory[0], false);
                RemoveMenuFromHistory(menusHistory[0]);

                if (menusHistory.Count != 0)
                {
                    Time.timeScale = menusHistory[0].timeScale;
                    SetMenuState(menusHistory[0], true);
                    MenuChanged(menusHistory[0]);
                }
            }

            // Also runs when the history was already empty, which restores the time scale.
            if (menusHistory.Count == 0)
            {
                Time.timeScale = resetTimeScale;
                MenuChanged(null);
            }
        }

        public MessageMenu MessageBox(string message, MessageType messageType = MessageType.Default, Action onConformClick = null, Action onCancelClick = null)
        {
            return MessageBox(message, string.Empty, messageType, onConformClick, onCancelClick);
        }

        public MessageMenu MessageBox(string message, string titel = "", MessageType messageType = MessageType.Default, Action onConformClick = null, Action onCancelClick = null)
        {
            // Returns null when no message menu is registered for the type.
            if (!messagesWindows.ContainsKey(messageType))
                return null;

            MessageWindowsInfo window = messagesWindows[messageType];

            OpenMenu(window.index);
            window.messageMenu.message = message;
            window.messageMenu.titel = titel;

            if (onConformClick != null)
            {
                // AddListener appends, so each call adds another listener to the same event.
                window.messageMenu.onConformClick.AddListener(() => { onConformClick(); });
            }
            if (onCancelClick != null)
            {
                window.messageMenu.onCancelClick.AddListener(() => { onCancelClick(); });
            }

            return window.messageMenu;
        }

        /// <summary>
        /// Moves the menu to the front. Example: history [B, A] and opening A gives [A, B]; a menu
        /// already at index 0 stays put, and a new one is inserted.
        /// </summary>
        private void AddMenusToHistory(Menu menu)
        {
            int index = menusHistory.IndexOf(menu);

            if (index != 0 && index != -1)
            {
                menusHistory.RemoveAt(index);
            }

            if (index != 0)
                menusHistory.Insert(0, menu);
        }

        private void RemoveMenuFromHistory(Menu menu)
        {
            if (menusHistory.Count == 0)
                return;

            menusHistory.Remove(menu);
        }

        public Menu currentMenu
        {
            get
            {
                if (menusHistory.Count != 0)
                    return menusHistory[0];
                return null;
            }
        }

        /// <summary>
        /// menuChanged also fires here, including for a null menu, so OpenMenu raises it for the
        /// same menu here and again in MenuChanged.
        /// </summary>
        protected void SetMenuState(Menu menu, bool value)
        {
            if (menu != null)
            {
                menu.menu.SetActive(value);

                if (value)
                {
                    PlayObjectEffect(menu.menuActive);
                    FunctionCall<IMenuActive>(menu.menu, "MenuActive");
                }
                else
                {
                    PlayObjectEffect(menu.menuInActive);
                    FunctionCall<IMenuInActive>(menu.menu, "MenuInActive");
                }

                // An analytics event is logged for every show or hide.
                AnalyticsManager.instance.CreateEvent("menus", menu.name);
            }

            if (menuChanged != null)
            {
                menuChanged(menu);
            }
        }

        protected void PlayObjectEffect(ObjectEffect[] objectEffects)
        {
            if (objectEffects == null)
                return;

            foreach (var item in objectEffects)
            {
                if (item.gameObject == null)
                    continue;

                item.gameObject.SetActive(item.enable);
            }
        }

        protected void MenuChanged(Menu menu)
        {
            if (menuChanged != null)
                menuChanged(menu);

            // A screen is only logged for a real menu, not for null.
            if (menu != null)
                AnalyticsManager.instance.CreateScreen(menu.name);
        }

        /// <summary>
        /// Finds the method on interface T by name through reflection and invokes it on every
        /// component of T on the menu. A null parameter array suits parameterless methods.
        /// </summary>
        protected void FunctionCall<T>(GameObject menu, string methodName, object[] paratmeters = null) where T : class
        {
            T[] scripts = menu.GetComponents<T>();
            if (scripts == null)
                return;

            MethodInfo method = typeof(T).GetMethod(methodName);

            foreach (T script in scripts)
            {
                if (scripts != null)
                    method.Invoke(script, paratmeters);
            }
        }

        protected virtual void OnDestroy()
        {
            // Restores the time scale so a paused scene does not stay paused after this manager is
            // destroyed.
            Time.timeScale = resetTimeScale;
        }
    }
}
