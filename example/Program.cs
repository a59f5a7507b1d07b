/*
 * Boots the game to the main menu, starts level index 0, mission index 0, and parks once for each
 * spot of that mission, printing the objective after each park. It then reads the results screen
 * that is current at the end and prints its reward, times, lit stars and the total money.
 */
using System;
using WelbeVel.Menus;

namespace Example
{
    // Boots the game to the main menu and plays mission 1 of level 1 as a player would.
    public static class Program
    {
        public static void Main()
        {
            Player.Boot();
            Console.WriteLine("Main menu: money " + GameData.instance.totalmoney + ", rewind coins " + GameData.instance.totalCoins);

            Player.StartMission(0, 0);
            int spots = GameManager.instance.currentMissions.parkSpot.Length;
            for (int i = 0; i < spots; i++)
            {
                Player.Park();
                Console.WriteLine("Objective: " + GameHud.instance.objectiveText.text);
            }

            MissionCompletedMenu completed = MenuManager.instance.currentMenu.menu.GetComponent<MissionCompletedMenu>();
            int stars = 0;
            // Counts the star objects that are active; MissionCompletedMenu.SetStars activates the
            // first count of them, so two lit stars give 2.
            foreach (UnityEngine.GameObject star in completed.stars)
                if (star.activeSelf)
                    stars++;
            Console.WriteLine("Mission completed: reward " + completed.reward.text + ", time " + completed.currentTime.text
                + ", best time " + completed.yourBestTime.text + ", stars " + stars + ", money " + GameData.instance.totalmoney);
        }
    }
}
