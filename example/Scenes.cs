// The host's part that the Unity editor would hold: the scenes, the prefabs and sprites under their
// Resources paths, the values set in the Inspector and the buttons wired to their methods. It holds
// no game logic.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// Scenes builds everything the game loads in code: Register stores a builder for each asset
    /// path and scene name, and each builder creates objects, wires fields and attaches button
    /// listeners.
    /// </summary>
    static class Scenes
    {
        /// <summary>
        /// Tracks sets both the number of Track scenes (Track0 to Track7) and the number of
        /// thumbnails; Waypoints sets how many waypoints each track places around its loop.
        /// </summary>
        public const int Tracks = 8;
        public const int Waypoints = 8;
        /// <summary>
        /// Holds the menu's UIManager only while Menu runs, so that Button adds the click sound to
        /// menu buttons; Menu clears it at the end, so buttons built afterwards for the race get no
        /// click listener.
        /// </summary>
        static UIManager menu;

        public static void Register()
        {
            // Registers avatar sprites under Avatars/0 through Avatars/19.
            for (int i = 0; i < 20; i++)
            {
                Sprite("Avatars/" + i);
            }
            for (int i = 0; i < Tracks; i++)
            {
                Sprite("TrackThumbnails/" + i);
            }
            Sprite("Sprites/SoundOn");
            Sprite("Sprites/SoundOff");
            Sprite("Sprites/Lock");
            Engine.RegisterAsset("Sounds/click", () => new AudioClip("click"));
            Engine.RegisterAsset("Sounds/nos", () => new AudioClip("nos"));
            Engine.RegisterAsset("Misc/Race", Race);
            Engine.RegisterAsset("Misc/BlueTarget", () => new GameObject("BlueTarget"));
            Engine.RegisterAsset("Misc/RedTarget", () => new GameObject("RedTarget"));
            for (int i = 0; i < 10; i++)
            {
                // The loop variable is copied first, because a for loop's variable is shared by
                // all the lambdas; without the copy every car builder would see the final value,
                // 10.
                int id = i;
                Engine.RegisterAsset("Cars/" + id, () => Car(id));
            }
            // Menu is added before the tracks.
            SceneManager.AddScene("Menu", Menu);
            for (int i = 0; i < Tracks; i++)
            {
                int track = i;
                SceneManager.AddScene("Track" + track, () => Track(track));
            }
        }

        static void Sprite(string path) => Engine.RegisterAsset(path, () => new Sprite(path));

        static GameObject Node(string name, Object parent, bool active = true)
        {
            var go = new GameObject(name);
            // The parent may be a GameObject, any Component (a Transform included, whose transform
            // is itself) or null for a root object.
            go.transform.parent = parent is GameObject g ? g.transform : (parent as Component)?.transform;
            go.SetActive(active);
            return go;
        }

        static Text Label(Object parent, string name) => Node(name, parent).AddComponent<Text>();

        static Image Picture(Object parent, string name, string sprite = null, bool active = true)
        {
            var image = Node(name, parent, active).AddComponent<Image>();
            // With no sprite path the image stays without a sprite, so Screen shows only its name.
            image.sprite = sprite == null ? null : Resources.Load<Sprite>(sprite);
            return image;
        }

        // A menu button also plays the click sound, as each button's OnClick list does in the scene.
        static Button Button(Object parent, string name, UnityAction action, bool active = true)
        {
            var button = Node(name, parent, active).AddComponent<Button>();
            // The Image lets Button.image find one on the same object and lets Screen print a
            // sprite name.
            button.gameObject.AddComponent<Image>();
            if (menu != null)
            {
                // Added before the action so the click sound plays first.
                button.onClick.AddListener(menu.PlayButtonClickSound);
            }
            button.onClick.AddListener(action);
            return button;
        }

        static void Menu()
        {
            var data = Node("GameData", null).AddComponent<GameData>();
            data.rateLink = "https://example.com/rate";
            data.moreGamesLink = "https://example.com/more-games";
            Node("GAME", null).AddComponent<GAME>();
            var ads = Node("AdsManager", null).AddComponent<AdsManager>();
            ads.showAdmobInterstitials = true;
            ads.showUnityVideoAds = true;
            ads.AndroidAdmobBannerID = ads.iOSAdmobBannerID = "placeholder-banner";
            ads.AndroidAdmobInterstitialID = ads.iOSAdmobInterstitialID = "placeholder-interstitial";
            ads.AndroidUnityGameID = ads.iOSUnityGameID = "placeholder-game";
            var store = Node("InAppManager", null).AddComponent<InAppManager>();
            var sfx = Node("SFXManager", null);
            sfx.AddComponent<AudioSource>();
            var sounds = sfx.AddComponent<SFXManager>();
            sounds.listOfSounds.Add(Resources.Load<AudioClip>("Sounds/click"));
            sounds.listOfSounds.Add(Resources.Load<AudioClip>("Sounds/nos"));
            Node("SocialManager", null).AddComponent<SocialManager>();
            // Setting menu here, before any button is built, is what gives every menu button below
            // the click sound.
            var ui = menu = Node("UIManager", null).AddComponent<UIManager>();

            var garage = Node("Garage", null).AddComponent<GI_Garage>();
            garage.carsParent = Node("Cars", garage);
            garage.unusedCamera = Node("Camera_Unused", garage);
            garage.cameraMoving3D = Node("Camera_Moving3D", garage);
            garage.cameraStill3D = Node("Camera_Still3D", garage, false);

            // Only PANEL_MAIN, PANEL_TOP and PANEL_BOTTOM start active; the selection and shop
            // panels stay hidden until OpenPanel shows them.
            var canvas = Node("Canvas", null).transform;
            var main = Node("PANEL_MAIN", canvas);
            var cars = Node("PANEL_CARSELECTION", canvas, false).AddComponent<UI_CarSelection>();
            var levels = Node("PANEL_LEVELSELECTION", canvas, false).AddComponent<UI_LevelSelection>();
            var avatars = Node("PANEL_AVATARSELECTION", canvas, false).AddComponent<UI_AvatarSelection>();
            var shop = Node("PANEL_SHOP", canvas, false).AddComponent<UI_Shop>();
            var top = Node("PANEL_TOP", canvas).AddComponent<UI_TopBar>();
            var bottom = Node("PANEL_BOTTOM", canvas).AddComponent<UI_BottomBar>();

            Button(main.transform, "Button_Avatars", () => ui.OpenPanel(avatars.gameObject));
            Button(main.transform, "Button_Shop", () => ui.OpenPanel(shop.gameObject));

            cars.GIGarage = garage;
            cars.carsParent = garage.carsParent;
            cars.textNameOfCar = Label(cars, "Text_CarName");
            cars.imageTopSpeed = Picture(cars, "Bar_TopSpeed");
            cars.imageNitro = Picture(cars, "Bar_Nitro");
            cars.imageHandling = Picture(cars, "Bar_Handling");
            cars.imageBrakes = Picture(cars, "Bar_Brakes");
            cars.imageLocked = Picture(cars, "Image_Locked", "Sprites/Lock");
            Button(cars, "Button_PreviousCar", cars.PreviousCar);
            Button(cars, "Button_NextCar", cars.NextCar);

            levels.textTitle = Label(levels, "Text_Title");
            levels.imageTrack = Picture(levels, "Image_Track");
            levels.imageLocked = Picture(levels, "Image_Locked", "Sprites/Lock").gameObject;
            levels.textReward = Label(levels, "Text_Reward");
            levels.imageDifficultyBar = Picture(levels, "Bar_Difficulty");
            levels.textOpponents = Label(levels, "Text_Opponents");
            levels.textTotalLaps = Label(levels, "Text_TotalLaps");
            Button(levels, "Button_PreviousLevel", levels.PreviousLevel);
            Button(levels, "Button_NextLevel", levels.NextLevel);

            // AvatarItem reads menu, so it must run before menu is cleared at the end of Menu.
            AvatarItem(avatars, Node("Items", avatars));
            avatars.imageAvatarLocked = Resources.Load<Sprite>("Sprites/Lock");
            avatars.imageSelected = Picture(avatars, "Image_Selected", null, false).gameObject;
            Button(avatars, "Button_Close", menu.BackButtonClicked);

            for (int i = 0; i < 3; i++)
            {
                int pack = i;
                // pack is copied for the same capture reason as the car ids: Button_Pack0 to
                // Button_Pack2 buy packages 0 to 2.
                Button(shop, "Button_Pack" + pack, () => shop.BuyPackage(pack));
            }
            Button(shop, "Button_Restore", store.RestorePurchases);
            Button(shop, "Button_Close", menu.BackButtonClicked);

            top.imageAvatar = Picture(top, "Image_Avatar");
            top.textCoins = Label(top, "Text_Coins");
            top.buttonVideo = Button(top, "Button_Video", top.ButtonVideo).gameObject;

            bottom.spriteSoundOn = Resources.Load<Sprite>("Sprites/SoundOn");
            bottom.spriteSoundOff = Resources.Load<Sprite>("Sprites/SoundOff");
            bottom.buttonSound = Button(bottom, "Button_Sound", bottom.Button_Sound_Clicked);
            bottom.buttonRate = Button(bottom, "Button_Rate", bottom.Button_Rate_Clicked);
            bottom.buttonLeaderboard = Button(bottom, "Button_Leaderboard", bottom.Button_Leaderboard_Clicked);
            bottom.buttonMoreGames = Button(bottom, "Button_MoreGames", bottom.Button_MoreGames_Clicked);
            // The buy button sits in the bottom bar but calls the car selection's handler, and
            // starts hidden.
            bottom.buttonBuyCar = Button(bottom, "Button_BuyCar", cars.Button_Buy_Clicked, false);
            // The price label is a child of the buy button, so it hides with it and Screen indents
            // it one level deeper.
            bottom.textCarPrice = Label(bottom.buttonBuyCar, "Text_CarPrice");
            bottom.buttonBack = Button(bottom, "Button_Back", bottom.Button_Back_Clicked, false);
            bottom.buttonRace = Button(bottom, "Button_Race", bottom.Button_Race_Clicked);
            // Cleared so that buttons built later, such as the race's and the cars', get no menu
            // click listener.
            menu = null;
        }

        // The inactive template that UI_AvatarSelection clones for each avatar; its button passes
        // the item itself.
        static void AvatarItem(UI_AvatarSelection avatars, GameObject items)
        {
            var item = Node("ItemAvatar", items, false);
            item.AddComponent<Image>();
            var button = item.AddComponent<Button>();
            button.onClick.AddListener(menu.PlayButtonClickSound);
            button.onClick.AddListener(() => avatars.SelectAvatar(item));
            // Image_Status is a child of the item and Text_Price is a child of Image_Status.
            Label(Picture(item, "Image_Status"), "Text_Price");
            avatars.itemAvatar = item;
        }

        // Eight waypoints on a loop, the start places behind Waypoint 0, and the race's loader.
        static void Track(int track)
        {
            // The loop's radius grows by 10 per track: Track0 has 60 and Track7 has 130.
            float radius = 60 + 10 * track;
            var waypoints = Node("Waypoints Container", null);
            for (int i = 0; i < Waypoints; i++)
            {
                var waypoint = Node("Waypoint " + i, waypoints);
                // Each waypoint gets the "waypoint" tag, and its Collider is what Cross passes to
                // a car's OnTriggerEnter.
                waypoint.tag = "waypoint";
                waypoint.AddComponent<Collider>();
                // Waypoint i sits at i × 45° on the circle: Waypoint 0 is at (radius, 0, 0) and
                // Waypoint 2 at (0, 0, radius).
                double angle = 2 * Math.PI * i / Waypoints;
                waypoint.transform.localPosition = new Vector3(radius * (float)Math.Cos(angle), 0, radius * (float)Math.Sin(angle));
            }
            var starts = Node("StartPositions", null);
            for (int i = 0; i < 11; i++)
            {
                // The 11 starts form two columns at x = radius − 3 and radius + 3, in rows 5 apart
                // going back from z = −5: Start 0 is at (r−3, 0, −5), Start 1 at (r+3, 0, −5) and
                // Start 10 at (r−3, 0, −30).
                Node("Start " + i, starts).transform.localPosition = new Vector3(radius - 3 + 6 * (i % 2), 0, -5 - 5 * (i / 2));
            }
            // The loader is created last, after the waypoints and starts it may look for.
            Node("RaceLoader", null).AddComponent<RaceLoader>();
        }

        /// <summary>
        /// Builds the race prefab under one root, "Race": RaceManager and RaceUI hold references to
        /// each other, and the in-game panel is the only panel active at first.
        /// </summary>
        static GameObject Race()
        {
            var race = new GameObject("Race");
            var manager = Node("RaceManager", race).AddComponent<RaceManager>();
            var ui = Node("RaceUI", race).AddComponent<RaceUI>();
            manager.raceUI = ui;
            ui.raceManager = manager;

            var ingame = Node("PANEL_INGAME", ui).AddComponent<UI_IngamePanel>();
            ui.ingamePanel = ingame.gameObject;
            ui.textCurrentLap = Label(ingame, "Text_Lap");
            ui.textPosition = Label(ingame, "Text_Position");
            ui.textTimer = Label(ingame, "Text_Timer");
            // The same NOS image is shared by RaceUI and the in-game panel.
            ui.imageNOS = ingame.imageNOS = Picture(ingame, "Image_NOS");
            ui.buttonNOS = Button(ingame, "Button_NOS", ui.NOSOn);
            Button(ingame, "Button_Pause", ui.ShowPausePanel);
            Button(ingame, "Button_Camera", ui.ChangeCamera);
            Button(ingame, "Button_Reset", ui.ResetCar);
            ui.startLights = Node("StartLights", ingame);
            // Three start lights are created as hidden images under StartLights.
            ui.lights = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                ui.lights[i] = Picture(ui.startLights.transform, "Light_" + i, null, false).gameObject;
            }

            // The pause, win and lose panels are created inactive; the same pause panel object is
            // given to both RaceUI and the in-game panel.
            var pause = Node("PANEL_PAUSE", ui, false).AddComponent<UI_PausePanel>();
            ui.pausePanel = ingame.pausePanel = pause.gameObject;
            Button(pause, "Button_Resume", pause.ButtonResume);
            Button(pause, "Button_Restart", pause.ButtonRestart);
            Button(pause, "Button_Home", pause.ButtonHome);

            var won = Node("PANEL_WON", ui, false).AddComponent<UI_WinPanel>();
            ui.wonPanel = won.gameObject;
            won.imageTrack = Picture(won, "Image_Track");
            won.textLevelTitle = Label(won, "Text_LevelTitle");
            won.textReward = Label(won, "Text_Reward");
            won.textPosition = Label(won, "Text_Position");
            won.textTime = Label(won, "Text_Time");
            won.buttonNextLevel = Button(won, "Button_NextLevel", won.NextLevel).gameObject;
            won.buttonLeaderboard = Button(won, "Button_Leaderboard", won.ShowLeaderboard).gameObject;
            Button(won, "Button_Home", won.Home);

            var lost = Node("PANEL_LOST", ui, false).AddComponent<UI_LosePanel>();
            ui.lostPanel = lost.gameObject;
            lost.imageTrack = Picture(lost, "Image_Track");
            lost.textLevelTitle = Label(lost, "Text_LevelTitle");
            lost.textReward = Label(lost, "Text_Reward");
            lost.textPosition = Label(lost, "Text_Position");
            lost.textTime = Label(lost, "Text_Time");
            lost.buttonLeaderboard = Button(lost, "Button_Leaderboard", lost.ShowLeaderboard).gameObject;
            Button(lost, "Button_Restart", lost.RestartLevel);
            Button(lost, "Button_Home", lost.Home);

            Node("RCCCamera", race).AddComponent<RCC_Camera>();
            return race;
        }

        static GameObject Car(int id)
        {
            // The car object is named by its id, e.g. "3".
            var car = new GameObject(id.ToString());
            var controller = car.AddComponent<RCC_CarControllerV3>();
            controller.chassis = Node("Chassis", car);
            controller.chassis.AddComponent<RCC_Chassis>();
            car.AddComponent<Rigidbody>();
            var extras = car.AddComponent<CarExtras>();
            // The NOS object starts inactive.
            extras.nos = Node("NOS", car, false);
            extras.nosSprite = Picture(car, "Image_NOSGauge");
            return car;
        }
    }
}
