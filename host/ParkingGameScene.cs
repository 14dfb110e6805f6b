/*
 * Builds scene 2: the global clock, the main camera, the HUD, GameManager, the four mission menus,
 * and two props that can be knocked over. GameManager gets the clock and the indices of its failed
 * and completed menus, and Fill supplies its other references. Hud and Controls set up the driving
 * controls and indicators. Objectives gives each of the three mission menus its own objective
 * list, and Prop gives each prop a body, a collider and a sound.
 */
using System;
using System.Linq;
using Chronos;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Common;
using WelbeVel.Menus;

/// <summary>
/// Scene 2: the mission. The HUD is built before GameManager, so that its gear shifter hears of the car
/// that GameManager spawns.
/// </summary>
static class ParkingGameScene
{
    /// <summary>
    /// Indices into this scene's menus array; Create lists the menus in this order.
    /// </summary>
    public const int Pause = 0, Failed = 1, Completed = 2, Rate = 3;

    public static void Create()
    {
        GlobalClock clock = Build.Add<GlobalClock>("GlobalClock");
        GameObject camera = Build.Node("MainCamera");
        // The MainCamera tag is what Camera.main looks for.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraFilterPack_TV_VHS>();
        Hud();

        GameManager game = Build.Add<GameManager>("GameManager");
        game.clock = clock;
        // These fields take menu indices, not names: 1 for the failed menu and 2 for the completed
        // one.
        game.GameOverMenuName = Failed;
        game.GameFinishMenuName = Completed;
        // Runs after the clock and menu indices are set, so only GameManager's other references
        // get placeholders.
        Build.Fill(game);
        Build.Add<MenuManager>("MenuManager").menus = new[]
        {
            PauseMenu(), FailedMenu(), CompletedMenu(), Build.MessageNode("Rate", MessageType.RateMe, "", true)
        }.Select(m => new Menu { menu = m }).ToArray();
        Props();
    }

    static void Hud()
    {
        GameHud hud = Build.Add<GameHud>("HUD");
        hud.health = Build.Add<SliderAnimUI>("Health", hud);
        // Added by hand with a maximum of 100 and starting full, so the later Fill of the HUD
        // leaves health alone.
        Slider bar = hud.health.gameObject.AddComponent<Slider>();
        bar.maxValue = 100;
        bar.value = 100;
        hud.leftControls = Controls("Left", hud);
        hud.rightControls = Controls("Right", hud);
        // One GearShift per side, left first, found inside each control block.
        hud.gearShifts = new[] { hud.leftControls, hud.rightControls }.Select(c => c.GetComponentInChildren<GearShift>()).ToArray();

        hud.countDown = Build.Add<CountDownUI>("CountDown", hud);
        hud.countDown.speed = 0.5f;
        hud.countDown.delay = 0.5f;
        // Makes labels Count3, Count2, Count1 and CountGO, each with disableOnComplete set and a
        // blank clip.
        hud.countDown.objUI = new[] { "3", "2", "1", "GO" }.Select(t => new CountDownUI.ObjUI
        {
            imagesUI = Build.Label("Count" + t, hud.countDown, t).transform,
            disableOnComplete = true,
            audioClip = new AudioClip { name = "count (blank)" }
        }).ToArray();

        // Opens menu 0, the pause menu, and also answers to P.
        hud.pause = Build.MenuButtonNode("Pause", hud, MenuButton.ButtonType.OpenMenu, Pause, KeyCode.P).GetComponent<Button>();
        hud.ObjectiveCounter = Build.Label("Objectives", hud, "");
        hud.parkTimer = Build.Add<ParkTimer>("ParkTimer", hud);
        hud.parkTimer.gameObject.AddComponent<Image>();
        hud.parkTimer.timeSprites = new[] { "3", "2", "1", "Parked" }.Select(n => new Sprite { name = n }).ToArray();
        hud.parkTimer.wrongParking = new Sprite { name = "WrongWay" };
        Build.Fill(hud.parkTimer);
        hud.findSpot = Build.Add<SpotFinder>("SpotFinder", hud);
        hud.findSpot.UI_Element = (RectTransform)new GameObject("Arrow", typeof(RectTransform)).transform;
        hud.findSpot.UI_Element.SetParent(hud.findSpot.transform, false);
        hud.rewinds = Build.Label("Coins", hud, "");
        hud.cameraArrow = new[] { Build.Label("CameraHelp", hud, "Use the camera to park").gameObject };
        // The camera hint starts hidden.
        hud.cameraArrow[0].SetActive(false);

        CamControllerUI modes = Build.Add<CamControllerUI>("CameraModes", hud);
        // Makes one CameraButton per camera mode, named after it, so HUD/CameraModes/Top reaches
        // the Top button.
        modes.cameraModes = Enum.GetValues<CarPlayer.CamPos>().Select(mode =>
        {
            CameraButton button = Build.ButtonNode(mode.ToString(), modes, "Camera: " + mode).gameObject.AddComponent<CameraButton>();
            button.camType = mode;
            // Only the Top button starts active.
            button.gameObject.SetActive(mode == CarPlayer.CamPos.Top);
            return button;
        }).ToArray();
        hud.camController = new[] { modes };
        // Runs last, so every reference set above stays as it is.
        Build.Fill(hud);
    }

    /// <summary>
    /// Gas, brake and the gear shifter (0 park, 1 reverse, 2 neutral, 3 drive), with an image and a
    /// tutorial arrow per gear.
    /// </summary>
    static GameObject Controls(string name, GameHud hud)
    {
        Transform side = Build.Node(name, hud).transform;
        Build.ButtonNode("Gas", side).gameObject.AddComponent<GasButton>();
        Build.ButtonNode("Brake", side).gameObject.AddComponent<BreakButton>();
        GearShift gear = Build.Add<GearShift>("Gear", side);
        gear.slider = gear.gameObject.AddComponent<Slider>();
        gear.slider.maxValue = 3;
        // Maximum 3 and starting at 3, which is drive in the gear order above; "slide
        // HUD/Left/Gear 1" selects reverse.
        gear.slider.value = 3;
        // The images are in gear order, so each one's index matches its slider value.
        gear.gearImages = Build.Many<Image>(gear, "P", "R", "N", "D");
        gear.tutorialArrow = Build.Many<Image>(gear, "ArrowP", "ArrowR", "ArrowN", "ArrowD");
        return side.gameObject;
    }

    static Objectives Objectives(Component menu)
    {
        Objectives list = Build.Add<Objectives>("Objectives", menu);
        // Two lines, Spot1 and Spot2, each a child node holding a Star image and a Text label.
        list.objectives = new[] { "Spot1", "Spot2" }.Select(name =>
        {
            GameObject line = Build.Node(name, list);
            return new Objectives.Objective { parent = line, star = Build.Add<Image>("Star", line.transform), text = Build.Label("Text", line.transform, "") };
        }).ToArray();
        return list;
    }

    static GameObject PauseMenu()
    {
        PouseMenu pause = Build.Add<PouseMenu>("Pause", null, false);
        // Each menu builds its own list, so the three lists are separate objects.
        pause.objectives = Objectives(pause);
        // Hotkeys are Escape for Resume, R for Replay and M for MainMenu.
        Build.MenuButtonNode("Resume", pause, MenuButton.ButtonType.CloseCurrentMenu, 0, KeyCode.Escape);
        Build.GameButton("Replay", pause, GameMenuButtons.ButtonType.Replay, KeyCode.R);
        Build.GameButton("MainMenu", pause, GameMenuButtons.ButtonType.MainMenu, KeyCode.M);
        return pause.gameObject;
    }

    /// <summary>
    /// Rewind pays a coin; the watch-ad button earns a coin with an ad, then pays it for the rewind.
    /// </summary>
    static GameObject FailedMenu()
    {
        MissionFailedMenu failed = Build.Add<MissionFailedMenu>("Failed", null, false);
        failed.objectives = Objectives(failed);
        failed.missionFailText = Build.Label("Reason", failed, "");
        // Rewind and WatchAd are kept as GameObjects, and their components are added afterwards.
        failed.rewind = Build.ButtonNode("Rewind", failed, "Rewind for 1 coin").gameObject;
        failed.rewind.AddComponent<RewindButton>();
        failed.watchAdrewind = Build.ButtonNode("WatchAd", failed, "Watch an ad to rewind").gameObject;
        failed.watchAdrewind.AddComponent<GetFreeCointButton>();
        failed.watchAdrewind.AddComponent<RewindButton>();
        Build.GameButton("Replay", failed, GameMenuButtons.ButtonType.Replay, KeyCode.R);
        Build.GameButton("MainMenu", failed, GameMenuButtons.ButtonType.MainMenu, KeyCode.M);
        return failed.gameObject;
    }

    static GameObject CompletedMenu()
    {
        MissionCompletedMenu done = Build.Add<MissionCompletedMenu>("Completed", null, false);
        done.objectives = Objectives(done);
        // The star display reuses CountDownUI with three star images and ignores the time scale.
        done.stars = Build.Add<CountDownUI>("Stars", done);
        done.stars.speed = 0.3f;
        done.stars.delay = 0.2f;
        done.stars.ignoreTimescale = true;
        done.stars.objUI = Build.Many<Image>(done.stars, "Star1", "Star2", "Star3").Select(star => new CountDownUI.ObjUI { imagesUI = star.transform }).ToArray();
        // Runs after stars is set, so only the other empty references get placeholders.
        Build.Fill(done);
        Build.GameButton("MainMenu", done, GameMenuButtons.ButtonType.MainMenu, KeyCode.M);
        Build.GameButton("Replay", done, GameMenuButtons.ButtonType.Replay, KeyCode.R);
        Build.GameButton("Next", done, GameMenuButtons.ButtonType.NextLevel, KeyCode.N);
        // The ad handler and GameManager.instance are looked up when the button is clicked, not
        // when it is built.
        Build.ButtonNode("WatchAd", done, "Watch an ad for the reward again").onClick.AddListener(() =>
            Singleton<VideoAdHandler>.Instance.ShowAdvertisement(GameManager.instance.RewardVideo));
        return done.gameObject;
    }

    static void Props()
    {
        // The cone and the sign stand on either side of x = 0, ten units forward.
        DestructCone cone = Prop<DestructCone>("Cone", new Vector3(4, 0, 10));
        cone.iconHolder = Build.Node("IconHolder", cone).transform;
        cone.warningIcon = Build.Add<Image>("Warning", cone.iconHolder).transform;
        DestructRoadsign sign = Prop<DestructRoadsign>("RoadSign", new Vector3(-4, 0, 10));
        // The sign holds a Post child with a Light child under it, so the light's path is
        // RoadSign/Post/Light.
        Build.Node("Light", Build.Node("Post", sign).transform);
    }

    /// <summary>
    /// A prop that can be knocked over: a body, a collider and its sound.
    /// </summary>
    static T Prop<T>(string name, Vector3 position) where T : Destructible
    {
        // The prop has no parent, so this position is in world space.
        T prop = Build.Add<T>(name);
        prop.transform.position = position;
        prop.gameObject.AddComponent<Rigidbody>();
        prop.gameObject.AddComponent<Collider>();
        prop.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "hit (blank)" };
        return prop;
    }
}
