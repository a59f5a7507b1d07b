using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    // The host's part of a game: the frames, and the physics of the car as a player drives it.
    public static class Player
    {
        const float Frame = 1 / 30f;

        // Starts the game afresh and runs it until the main menu shows.
        public static void Boot()
        {
            Engine.Reset();
            Scenes.Register();
            SceneManager.LoadScene(0);
            RunUntil("MainMenu");
        }

        public static void Run(float seconds)
        {
            Engine.Run(seconds);
        }

        // Runs until the scene is loaded and has run its first frame.
        public static void RunUntil(string sceneName)
        {
            for (int i = 0; i < 1000 && Engine.sceneName != sceneName; i++)
                Engine.Step(Frame);
            Engine.Step(Frame);
        }

        // The level button: loads the mission and waits out the countdown.
        public static void StartMission(int level, int mission)
        {
            LevelManager.instance.StartMission(level, mission);
            RunUntil("ParkingGame");
            Run(3.5f);
        }

        public static CarPlayer Car
        {
            get { return GameManager.instance.currentCar; }
        }

        // Places the car in the spot, facing its way or not, inside its hit boxes and its trigger.
        public static void DriveInto(ParkSpot spot, bool facingItsWay)
        {
            Car.transform.position = spot.transform.position;
            Car.transform.rotation = facingItsWay ? spot.transform.rotation : spot.transform.rotation * Quaternion.Euler(0, 180, 0);
            Collider collider = Car.GetComponent<Collider>();
            foreach (ParkHitBox hitBox in spot.ParkHitBox)
                Engine.TriggerEnter(collider, hitBox.gameObject);
            Engine.TriggerEnter(collider, spot.gameObject);
            Engine.Step(Frame);
        }

        public static void Leave(ParkSpot spot)
        {
            Collider collider = Car.GetComponent<Collider>();
            foreach (ParkHitBox hitBox in spot.ParkHitBox)
                Engine.TriggerExit(collider, hitBox.gameObject);
            Engine.TriggerExit(collider, spot.gameObject);
            Engine.Step(Frame);
        }

        // The car hits an obstacle: both get OnCollisionEnter.
        public static void Hit(GameObject obstacle)
        {
            Car.gameObject.SendMessage("OnCollisionEnter", new Collision(obstacle));
            obstacle.SendMessage("OnCollisionEnter", new Collision(GameObject.Find("Body")));
        }

        // Drives into the current spot in gear 3, shifts to gear 0 and waits for the park timer.
        public static void Park()
        {
            ParkSpot spot = GameManager.instance.currentMissions.currentParkSpot;
            Car.axisCarController.inputGear = 3;
            DriveInto(spot, true);
            Car.axisCarController.inputGear = 0;
            Run(2.5f);
        }
    }
}
