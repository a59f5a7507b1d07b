/*
 * A message box menu: the message and titel properties fill its labels, and the confirm and cancel
 * buttons invoke their events before closing this menu through MenuManager under the GameObject's
 * name. When the menu goes inactive, both events lose all their listeners, so each opening starts
 * with none.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace WelbeVel.Menus
{
    public class MessageMenu : MonoBehaviour, IMenuInActive
    {
        public MessageType messageType;
        public Text text;
        public Text titelText;

        public UnityEvent onConformClick = new UnityEvent();
        public UnityEvent onCancelClick = new UnityEvent();

        public string message
        {
            get { return text.text; }
            set { text.text = value; }
        }

        public string titel
        {
            set
            {
                // A missing title label is tolerated here, unlike the message label.
                if (titelText != null)
                    titelText.text = value;
            }
        }

        public void ConformClick()
        {
            onConformClick.Invoke();
            MenuManager.instance.CloseMenu(gameObject.name);
        }

        public void CancelClick()
        {
            onCancelClick.Invoke();
            MenuManager.instance.CloseMenu(gameObject.name);
        }

        // MenuManager.MessageBox adds the listeners again on every open
        public void MenuInActive()
        {
            onConformClick.RemoveAllListeners();
            onCancelClick.RemoveAllListeners();
        }
    }
}
