/*
 * Builds the game's scenes in code. Register gives Engine one builder method per scene name, and
 * each builder creates GameObjects, adds components and fills their fields. Initialization sets up
 * the managers together with car and mission prefabs that outlive scene loads, MainMenu builds the
 * menus and shop buttons, and ParkingGame builds the game manager, camera, HUD, result menus and
 * level props. Shared helpers make objects at their parent's origin, and small factories fill the
 * records for levels, missions, leaderboards, achievements and store products.
 */
using System.Collections.Generic;
using Chronos;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using WelbeVel.IAP;
using WelbeVel.Menus;

namespace Example
{
    // What the game's scene files hold, as code: the objects, their scripts and their inspector values.
    // Art is blank: clips, sprites and materials with no content.
    public static class Scenes
    {
        /// <summary>
        /// Player.Boot calls this after Engine.Reset and before loading the first scene, so each
        /// builder is registered before any load names it.
        /// </summary>
        public static void Register()
        {
            Engine.AddScene("Initialization", Initialization);
            Engine.AddScene("MainMenu", MainMenu);
            Engine.AddScene("ParkingGame", ParkingGame);
        }

        /// <summary>
        /// The parent is set first and the local position zeroed after, so the new object sits
        /// exactly on its parent's origin; with a null parent it becomes a root at the world
        /// origin.
        /// </summary>
        static GameObject Create(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
            return go;
        }

        /// <summary>
        /// Returns the added component, not the object; the name goes to the GameObject, so a
        /// MessageMenu made here closes itself under that name.
        /// </summary>
        static T Create<T>(string name, Transform parent) where T : Component
        {
            return Create(name, parent).AddComponent<T>();
        }

        static Text Label(string name, Transform parent)
        {
            return Create<Text>(name, parent);
        }

        // A prefab: an inactive root kept across scene loads, copied by Instantiate.
        static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            // Car and mission prefabs are built only in the Initialization scene; this keeps them
            // alive after later scenes load.
            Object.DontDestroyOnLoad(go);
            return go;
        }

        static AudioClip Clip(string name)
        {
            return new AudioClip { name = name };
        }

        public static void Initialization()
        {
            Initialization initialization = Create<Initialization>("Initialization", null);
            initialization.logoTime = 1;
            initialization.slider = Create<Slider>("Slider", initialization.transform);
            // The achievements listener is attached to this event further down, so the event has
            // to exist first.
            initialization.onAuthenticate = new UnityEngine.Events.UnityEvent();

            GameObject managers = new GameObject("Managers");
            GameData gameData = managers.AddComponent<GameData>();
            gameData.cars = new CarPlayer[] { Car("Sedan"), Car("Pickup") };
            // Matches the leaderboard IDs level_0 and level_1 given to SocialManager below, one
            // per level.
            gameData.highScorePrefix = "level_";

            LevelManager levelManager = managers.AddComponent<LevelManager>();
            // Two levels, each needing 3 stars: level index 0 holds Mission 1-1 with spots at
            // (0,0,20) and (15,0,20) plus Mission 1-2, and level index 1 holds only Mission 2-1,
            // so StartMission(0, 0) picks Mission 1-1.
            levelManager.levelMissions = new List<LevelManager.LevelMissions>
            {
                Level(3, Mission("Mission 1-1", new Vector3(0, 0, 20), new Vector3(15, 0, 20)), Mission("Mission 1-2", new Vector3(-10, 0, 10), new Vector3(10, 0, 30))),
                Level(3, Mission("Mission 2-1", new Vector3(5, 0, 15), new Vector3(-5, 0, 25)))
            };

            AudioManager audioManager = managers.AddComponent<AudioManager>();
            audioManager.masterMixer = new AudioMixer { name = "Master" };

            AchievementsManager achievements = managers.AddComponent<AchievementsManager>();
            SocialManager social = managers.AddComponent<SocialManager>();
            social.LeaderBoards = new List<LeaderBoard> { Board("level_0"), Board("level_1") };
            // Both lists start empty before the AddAchievement calls, each of which appends one
            // entry to each list, so achievement i and achievementBoard i share an ID; seven of
            // each result.
            social.achievementBoard = new List<LeaderBoard>();
            achievements.achievements = new List<AchievementsManager.Achievement>();
            AddAchievement(achievements, social, "park_5", AchievementsManager.AchievementsType.ParkCar, 5);
            AddAchievement(achievements, social, "rewind_1", AchievementsManager.AchievementsType.RewindTime, 1);
            AddAchievement(achievements, social, "damage_10", AchievementsManager.AchievementsType.TakeDamage, 10);
            AddAchievement(achievements, social, "levels_3", AchievementsManager.AchievementsType.CompleteLevel, 3);
            AddAchievement(achievements, social, "buy_iap", AchievementsManager.AchievementsType.BuyIAP, 1);
            AddAchievement(achievements, social, "drive_1000", AchievementsManager.AchievementsType.DriveDistance, 1000);
            AddAchievement(achievements, social, "play_10", AchievementsManager.AchievementsType.PlayMinutes, 10);
            initialization.onAuthenticate.AddListener(achievements.AltStart);

            managers.AddComponent<AnalyticsManager>();
            managers.AddComponent<LoadingScreen>();
            managers.AddComponent<VideoAdHandler>();
            IAPManagers iap = managers.AddComponent<IAPManagers>();
            // Product 0 gives rewind coins and product 1 money; the MainMenu shop buttons refer to
            // them by these positions through IAPProductIndex.
            iap.products = new List<vg_IAPManagers.IAPProduct> { Product("rewind_coins_10", "10 rewinds", 0.99f), Product("money_5000", "Money pack", 1.99f) };
            // 4 is the position of PurchaseFailed in the main menu's list of menus.
            iap.failPurchaseMenu = 4;
            managers.AddComponent<GoogleAnalyticsV4>();
        }

        static LeaderBoard Board(string id)
        {
            // All three platform IDs come from one global ID: "level_0" gives Android
            // "CgkI_level_0" and iOS "ios_level_0".
            return new LeaderBoard { Global_ID = id, Android_ID = "CgkI_" + id, iOS_ID = "ios_" + id };
        }

        static void AddAchievement(AchievementsManager manager, SocialManager social, string id, AchievementsManager.AchievementsType type, int endPoints)
        {
            // Each achievement is named after its ID and rewards a fixed 100.
            manager.achievements.Add(new AchievementsManager.Achievement { GlobalID = id, type = type, name = id, endPoints = endPoints, reward = 100 });
            social.achievementBoard.Add(Board(id));
        }

        static vg_IAPManagers.IAPProduct Product(string id, string name, float price)
        {
            return new vg_IAPManagers.IAPProduct { productID = id, readableName = name, price = price, productType = UnityEngine.Purchasing.ProductType.Consumable };
        }

        static CarPlayer Car(string name)
        {
            GameObject car = Prefab(name);
            car.tag = "Car";
            car.AddComponent<Drivetrain>();
            car.AddComponent<AxisCarController>();
            car.AddComponent<SoundController>();
            car.AddComponent<Rigidbody>();
            // This root collider is the one Player.DriveInto and Player.Leave fetch with
            // GetComponent and pass into the spot's trigger events.
            car.AddComponent<Collider>();
            CarPlayer player = car.AddComponent<CarPlayer>();
            player.maxHealth = 2;
            player.damageHitCost = 0.5f;
            // Both camera targets are children made at the car's origin; slot 0 follows smoothly,
            // while slot 1 is fixed with distance 0 and height 1.
            player.cameraSettings = new CarPlayer.CameraSettings[]
            {
                new CarPlayer.CameraSettings { target = Create("Camera Target", car.transform).transform, cameraType = CarCameras.Cameras.SmoothFollow },
                new CarPlayer.CameraSettings { target = Create("Hood Target", car.transform).transform, cameraType = CarCameras.Cameras.FixedTo, distance = 0, height = 1 }
            };
            car.AddComponent<CarRecorder>();
            // A second collider on a child named Body, tagged Car_Coll; Player.Hit looks it up by
            // that name to give the obstacle the other side of the collision.
            Create<Collider>("Body", car.transform).tag = "Car_Coll";
            return player;
        }

        static LevelManager.LevelMissions Level(int starsToComplete, params Mission[] missions)
        {
            return new LevelManager.LevelMissions { missions = missions, starsToComplete = starsToComplete };
        }

        // Spots face forward (z); the car spawns at the origin.
        static Mission Mission(string name, params Vector3[] spots)
        {
            GameObject root = Prefab(name);
            Mission mission = root.AddComponent<Mission>();
            mission.missionTime = 60;
            mission.recordTime = 30;
            mission.spawnPoint = Create<SpawnPoint>("SpawnPoint", root.transform);
            mission.parkSpot = new ParkSpot[spots.Length];
            for (int i = 0; i < spots.Length; i++)
            {
                ParkSpot spot = Create<ParkSpot>("ParkSpot " + (i + 1), root.transform);
                // The mission root stays at the world origin, so this world position also equals
                // the spot's offset from the root; (0,0,20), for example, lies 20 units along z.
                spot.transform.position = spots[i];
                // Four hit boxes per spot, all at the spot's origin; Player.DriveInto enters every
                // one of them and then the spot's own trigger.
                spot.ParkHitBox = new ParkHitBox[4];
                for (int j = 0; j < 4; j++)
                    spot.ParkHitBox[j] = Create<ParkHitBox>("HitBox " + j, spot.transform);
                MeshRenderer mesh = Create<MeshRenderer>("Lines", spot.transform);
                mesh.sharedMaterial = new Material { name = "ParkSpot" };
                spot.meshRenderer = new MeshRenderer[] { mesh };
                spot.ParkingText = Create("ParkingText", spot.transform);
                mission.parkSpot[i] = spot;
            }
            return mission;
        }

        static MenuManager.Menu Menu(string name, GameObject menu, float timeScale)
        {
            // Main-menu entries get a timeScale of 1, and ParkingGame's menus get 0.
            return new MenuManager.Menu { name = name, menu = menu, timeScale = timeScale };
        }

        static MessageMenu Message(string name, Transform parent, MessageType type)
        {
            // Both labels are set: the message property reads text without a check, while the
            // titel setter skips a missing title label.
            MessageMenu message = Create<MessageMenu>(name, parent);
            message.messageType = type;
            message.text = Label("Text", message.transform);
            message.titelText = Label("Title", message.transform);
            return message;
        }

        public static void MainMenu()
        {
            MenuManager menuManager = Create<MenuManager>("Menus", null);
            Transform menus = menuManager.transform;
            GameObject shop = Create("Shop", menus);
            IAPCoinsProductButton coins = Create<IAPCoinsProductButton>("Coins Button", shop.transform);
            coins.IAPProductIndex = 0;
            coins.coins = 10;
            // 2 is the position of the Message entry in the menu list below.
            coins.productPurchaseMessage = 2;
            coins.readableNameText = Label("Name", coins.transform);
            coins.priceText = Label("Price", coins.transform);
            coins.coinsText = Label("Coins", coins.transform);
            IAPMoneyProductButton money = Create<IAPMoneyProductButton>("Money Button", shop.transform);
            money.IAPProductIndex = 1;
            money.money = 5000;
            money.productPurchaseMessage = 2;
            money.moneyText = Label("Money", money.transform);
            menuManager.menus = new MenuManager.Menu[]
            {
                Menu("Main", Create("Main", menus), 1),
                Menu("Shop", shop, 1),
                Menu("Message", Message("Message", menus, MessageType.Default).gameObject, 1),
                Menu("RateMe", Message("RateMe", menus, MessageType.RateMe).gameObject, 1),
                Menu("PurchaseFailed", Message("PurchaseFailed", menus, MessageType.Default).gameObject, 1)
            };
            // Points at the first entry, Main.
            menuManager.startupMenu = 0;
            Create<MenuMusic>("MenuMusic", null).menuSound = Clip("Menu Music");
        }

        public static void ParkingGame()
        {
            GlobalClock clock = Create<GlobalClock>("Clock", null);
            GameManager gameManager = Create<GameManager>("GameManager", null);
            gameManager.clock = clock;
            // 0 and 1 are the positions of MissionFailed and MissionCompleted in this scene's menu
            // list below; Program reads the MissionCompletedMenu off the current menu after the
            // last spot.
            gameManager.GameOverMenuName = 0;
            gameManager.GameFinishMenuName = 1;
            gameManager.gameMusic = Clip("Game Music");
            gameManager.missionfinishSounds = Clip("Mission Finished");
            gameManager.missionFailedSounds = Clip("Mission Failed");

            GameObject camera = new GameObject("Main Camera");
            // The MainCamera tag is what Unity's Camera.main looks up.
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.AddComponent<CarCameras>();
            camera.AddComponent<CameraFilterPack_TV_VHS>();

            GameHud hud = Create<GameHud>("Hud", null);
            Text timerText = Label("Timer", hud.transform);
            // One Timer label carries both TimerUI, which writes the remaining time into it each
            // frame, and TimerRecorder.
            hud.timerUI = timerText.gameObject.AddComponent<TimerUI>();
            hud.timerUI.timerText = timerText;
            timerText.gameObject.AddComponent<TimerRecorder>();
            Text countText = Label("CountDown", hud.transform);
            hud.countDown = countText.gameObject.AddComponent<CountDown>();
            hud.countDown.countText = countText;
            hud.parkTimer = Create<Image>("ParkTimer", hud.transform).gameObject.AddComponent<ParkTimer>();
            // Names only: three countdown frames, then Parked, with a separate Wrong Way sprite.
            hud.parkTimer.timeSprites = new Sprite[] { new Sprite { name = "3" }, new Sprite { name = "2" }, new Sprite { name = "1" }, new Sprite { name = "Parked" } };
            hud.parkTimer.wrongParking = new Sprite { name = "Wrong Way" };
            hud.parkTimer.delay = 0.5f;
            hud.parkTimer.tickSound = Clip("Tick");
            hud.parkTimer.completeSound = Clip("Parked");
            hud.spotFinder = Create<SpotFinder>("SpotFinder", hud.transform);
            hud.spotFinder.UI_Element = Create<RectTransform>("Arrow", hud.spotFinder.transform);
            // Four arrows for gears 0 to 3; GameHud.SetGearShiftArrow lights the one whose index
            // equals the gear, and -1 hides them all.
            hud.gearShiftArrows = new GameObject[4];
            for (int i = 0; i < 4; i++)
                hud.gearShiftArrows[i] = Create("Gear Arrow " + i, hud.transform);
            // GameHud.ObjectiveProgress writes done/total here, such as 1/2, and Program prints it
            // after each park.
            hud.objectiveText = Label("Objective", hud.transform);
            hud.healthBar = Create<Slider>("Health", hud.transform);

            MenuManager menuManager = Create<MenuManager>("Menus", null);
            Transform menus = menuManager.transform;
            MissionFailedMenu failed = Create<MissionFailedMenu>("MissionFailed", menus);
            failed.missionFailText = Label("Reason", failed.transform);
            MissionCompletedMenu completed = Create<MissionCompletedMenu>("MissionCompleted", menus);
            completed.reward = Label("Reward", completed.transform);
            completed.currentTime = Label("Time", completed.transform);
            completed.yourBestTime = Label("Best Time", completed.transform);
            // Three stars; SetStars(2) would activate the first two, and Program counts the active
            // ones.
            completed.stars = new GameObject[] { Create("Star 1", completed.transform), Create("Star 2", completed.transform), Create("Star 3", completed.transform) };
            menuManager.menus = new MenuManager.Menu[]
            {
                Menu("MissionFailed", failed.gameObject, 0),
                Menu("MissionCompleted", completed.gameObject, 0),
                Menu("Message", Message("Message", menus, MessageType.Default).gameObject, 0),
                Menu("RateMe", Message("RateMe", menus, MessageType.RateMe).gameObject, 0)
            };

            // An obstacle at (5,0,10) with a Rigidbody, a hit sound and a Destructible whose
            // warning icon hangs under an icon holder; Player.Hit can be aimed at it.
            GameObject prop = new GameObject("Traffic Cone");
            prop.transform.position = new Vector3(5, 0, 10);
            prop.AddComponent<Rigidbody>();
            prop.AddComponent<AudioSource>().clip = Clip("Cone Hit");
            Destructible destructible = prop.AddComponent<Destructible>();
            destructible.iconHolder = Create("Icon Holder", prop.transform).transform;
            destructible.warningIcon = Create("Warning Icon", destructible.iconHolder).transform;

            // Three floor mirrors, shared by four FloorActivator triggers numbered 0 to 3 through
            // FloorToActivate; each trigger holds all three mirrors.
            MirrorReflectionCustom[] mirrors = new MirrorReflectionCustom[3];
            for (int i = 0; i < 3; i++)
                mirrors[i] = Create<MirrorReflectionCustom>("Floor " + (i + 1) + " Mirror", null);
            for (int i = 0; i < 4; i++)
            {
                FloorActivator floor = Create<FloorActivator>("Floor_" + i + "_Triger", null);
                floor.tag = "FloorTriger";
                floor.floorOne = mirrors[0];
                floor.floorTwo = mirrors[1];
                floor.floorThree = mirrors[2];
                floor.FloorToActivate = i;
            }
            // Holds the renderers of the first floor's ceiling and walls as objectsToDisable.
            FloorDesactivator upstairs = Create<FloorDesactivator>("Floor_2_Desactivator", null);
            upstairs.objectsToDisable = new MeshRenderer[] { Create<MeshRenderer>("Floor 1 Ceiling", null), Create<MeshRenderer>("Floor 1 Walls", null) };
        }
    }
}
