/*
 * Holds the text that tells why a mission failed, like "Out Of Time!".
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.Menus
{
    public class MissionFailedMenu : MonoBehaviour
    {
        public Text missionFailText;
    }
}
