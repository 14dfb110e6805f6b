/*
 * Builds scene 0 from code: the logo with its slider, GameData with three cars, LevelManager with
 * easy and hard missions, and the audio, achievement, analytics, social, loading, ad, rating and
 * purchase managers. Cars and missions are built as ordinary objects and passed through
 * Player.Prefab before they are stored. Mission and Spot lay out each mission, and Car assembles
 * each vehicle from a body, a trailer and camera mounts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ZenmerexGames.IAP;
using ZenmerexGames.Rateme;

/// <summary>
/// Scene 0: the logo with its loading slider, the managers kept for the whole game, and the car and
/// mission prefabs that they hand out.
/// </summary>
static class InitializationScene
{
    public static void Create()
    {
        Initialization logo = Build.Add<Initialization>("Logo");
        logo.logoTime = 1f;
        logo.slider = Build.Add<Slider>("Slider", logo);

        GameData data = Build.Add<GameData>("GameData");
        // After the name come the cost and the locked flag, then health, engine, brake and
        // steering. The Truck is the one that is free and unlocked.
        data.cars = new[]
        {
            Car("Truck", 0, false, 0.6f, 0.5f, 0.7f, 0.6f), Car("Tanker", 1500, true, 0.9f, 0.8f, 0.6f, 0.5f), Car("Bus", 3000, true, 1f, 0.6f, 0.8f, 0.4f)
        };
        // These are set before the SocialManager query below, which reads the two fields to name
        // its leaderboards.
        data.highScorePrefixEasy = "easy_level_";
        data.highScorePrefixHard = "hard_level_";

        LevelManager levels = Build.Add<LevelManager>("LevelManager");
        // Easy missions get 60 seconds and hard ones 40; each record time is half of that.
        levels.levelMissionsEasy = Levels(60f);
        levels.levelMissionsHard = Levels(40f);

        AudioManager audio = Build.Add<AudioManager>("AudioManager");
        audio.musicAudioSource = audio.gameObject.AddComponent<AudioSource>();
        audio.fxAudioSource = audio.gameObject.AddComponent<AudioSource>();

        Build.Add<AchievementsManager>("AchievementsManager").achievements = Enum.GetValues<AchievementsManager.AchievementsType>()
            .Select(t => new AchievementsManager.Achievement { type = t, id = "achievement." + t, steps = 10 }).ToArray();
        Build.Add<AnalyticsManager>("AnalyticsManager");
        // Prefix is the outer loop, so the four boards come out as easy_level_0, easy_level_1,
        // hard_level_0 and hard_level_1. Each id is its name with "leaderboard." in front.
        Build.Add<SocialManager>("SocialManager").leaderboards =
            (from prefix in new[] { data.highScorePrefixEasy, data.highScorePrefixHard }
             from level in new[] { 0, 1 }
             select new SocialManager.Leaderboard { name = prefix + level, id = "leaderboard." + prefix + level }).ToArray();

        LoadingScreen loading = Build.Add<LoadingScreen>("LoadingScreen");
        // The screen starts hidden and holds the loading slider.
        loading.screen = Build.Node("Screen", loading, false);
        loading.slider = Build.Add<Slider>("Slider", loading.screen.transform);

        Build.Add<VideoAdHandler>("VideoAdHandler").adUnitId = "rewarded-video";
        Build.Add<RatemeHandler>("RatemeHandler");
        IAPManagers iap = Build.Add<IAPManagers>("IAPManagers");
        // This is an index into the main menu's menus, where 11 is the purchase failed message.
        iap.failPurchaseMenu = MainMenuScene.PurchaseFailed;
        // These ids match the productId values of the two shop buttons that MainMenuScene builds.
        iap.products = new[] { "coins_pack", "money_pack" }.Select(id => new vg_IAPManagers.IAPProduct { productId = id }).ToArray();
    }

    /// <summary>
    /// Two levels of four missions; missions alternate one and two spots and pay more further on.
    /// </summary>
    static List<LevelManager.LevelMissions> Levels(float missionTime) =>
        Enumerable.Range(0, 2).Select(level => new LevelManager.LevelMissions
        {
            starsToComplete = 6,
            missions = Enumerable.Range(0, 4).Select(m => Mission(missionTime, m % 2 + 1, 100 * (level * 4 + m + 1))).ToArray()
        }).ToList();

    /// <summary>
    /// For level 1 and mission index 2, spots = 2 % 2 + 1 = 1 and reward = 100 * (1*4 + 2 + 1) =
    /// 700. Rewards run from 100 to 400 on the first level and from 500 to 800 on the second.
    /// </summary>
    static Mission Mission(float missionTime, int spots, int reward)
    {
        Mission mission = Build.Add<Mission>("Mission");
        mission.missionTime = missionTime;
        mission.recordTime = missionTime / 2;
        mission.reward = reward;
        mission.spawnPoint = Build.Add<SpawnPoint>("SpawnPoint", mission);
        // Spots are 6 apart along x and 20 ahead in z, local to the mission: Spot1 is at (0,0,20)
        // and Spot2 at (6,0,20).
        mission.parkSpot = Enumerable.Range(0, spots).Select(i => Spot("Spot" + (i + 1), mission, new Vector3(i * 6, 0, 20))).ToArray();
        return Player.Prefab(mission);
    }

    /// <summary>
    /// A spot facing forward (+z), with a front and a back box that the car and trailer must both cover.
    /// </summary>
    static ParkSpot Spot(string name, Component mission, Vector3 position)
    {
        ParkSpot spot = Build.Add<ParkSpot>(name, mission);
        spot.transform.localPosition = position;
        spot.gameObject.AddComponent<Collider>();
        spot.ParkHitBox = Build.Many<ParkHitBox>(spot, "Front", "Back");
        foreach (ParkHitBox box in spot.ParkHitBox)
        {
            box.gameObject.AddComponent<Collider>();
        }
        spot.ParkingText = Build.Label("ParkingText", spot, "Park here").gameObject;
        MeshRenderer renderer = spot.gameObject.AddComponent<MeshRenderer>();
        renderer.sharedMaterial = new Material { name = "Spot (blank)" };
        spot.meshRenderer = new[] { renderer };
        return spot;
    }

    static CarPlayer Car(string name, int cost, bool locked, float health, float engine, float brake, float steering)
    {
        CarPlayer car = Build.Add<CarPlayer>(name);
        car.tag = "Car";
        car.gameObject.AddComponent<Collider>();
        car.carRigidbody = car.gameObject.AddComponent<Rigidbody>();
        car.axisCarController = car.gameObject.AddComponent<AxisCarController>();
        car.soundController = car.gameObject.AddComponent<SoundController>();
        car.gameObject.AddComponent<AudioSource>();
        ShopItem item = car.gameObject.AddComponent<ShopItem>();
        item.itemName = name;
        item.softCost = cost;
        item.locked = locked;
        item.health = health;
        item.engine = engine;
        item.brake = brake;
        item.steering = steering;
        // A separate child collider tagged Car_Coll, apart from the collider on the car itself.
        Build.Add<Collider>("Body", car).tag = "Car_Coll";
        car.trailer = Build.Node("Trailer", car);
        car.trailer.tag = "Trailer";
        // The trailer sits 8 units behind the car and has its own body and collider.
        car.trailer.transform.localPosition = new Vector3(0, 0, -8);
        car.trailer.AddComponent<Rigidbody>();
        car.trailer.AddComponent<Collider>();
        // Back: behind and above the car; Top: high over it; Inside: in the cab.
        Vector3[] mountPlaces = { new Vector3(0, 4, -16), new Vector3(0, 25, -4), new Vector3(-0.5f, 2, 1) };
        car.camMounts = Enum.GetNames<CarPlayer.CamPos>().Select(n => Build.Node(n + "Camera", car).transform).ToArray();
        // mountPlaces is read in the enum's order, so a CamPos with more than three names would
        // throw here.
        for (int i = 0; i < car.camMounts.Length; i++) car.camMounts[i].localPosition = mountPlaces[i];
        return Player.Prefab(car);
    }
}
