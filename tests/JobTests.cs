/*
 * Plays the game through the same commands a player would give, one test per feature, each
 * starting from the fresh first run that GameTest sets up. Tests move time with "wait", press UI
 * with "click", "down", "up", "slide", "drag" and "key", and move cars with "place", "enter",
 * "exit" and "hit". They then check either the text that "show" prints or the game's objects and
 * saved data directly. Timings follow the game's pace: about 2 seconds from the logo to the main
 * menu, 4.5 for the countdown, and 3.5 in park gear to finish a spot.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// One test for each thing a player does, played through the scenes the host builds.
/// </summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Half a second in, the logo slider reads 0.3; by 2 seconds the main menu scene is active with
    /// only its Main menu open.
    /// </summary>
    [Fact]
    public void StartUp_FillsTheLogoSliderThenLoadsTheMainMenu()
    {
        Run("wait 0.5");
        Assert.Contains("Logo/Slider: [slider 0.3]", Show());
        Run("wait 1.5");
        string screen = Show();
        Assert.Contains("scene: MainMenu", screen);
        Assert.Contains("menus: Main", screen);
    }

    /// <summary>
    /// On Hard the first mission is open but the second is locked, and Level2 needs stars. Clicking
    /// the locked mission leaves the MainMenu scene active after a second, while the open one loads
    /// ParkingGame on hard.
    /// </summary>
    [Fact]
    public void MissionSelect_ShowsWhatIsPlayableAndStartsOnlyAnUnlockedMission()
    {
        Run("wait 2", "click Main/Hard");
        string grid = Show();
        Assert.DoesNotContain("Hard/Level1/Mission1: [locked]", grid);
        Assert.Contains("Hard/Level1/Mission2: [locked]", grid);
        Assert.Contains("Hard/Level1/Unlocked: [image]", grid);
        Assert.Contains("Hard/Level2/Locked: Locked", grid);
        Assert.Contains("Hard/Level1/StarsNeeded: 6", grid);
        Run("click Hard/Level1/Mission2", "wait 1");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Run("click Hard/Level1/Mission1", "wait 1");
        Assert.Equal("ParkingGame", SceneManager.GetActiveScene().name);
        Assert.Equal(LevelManager.Difficulty.hard, Levels.difficulty);
    }

    [Fact]
    public void PlayMission_CountsDownDrivesAndParksEachSpotToTheFinish()
    {
        // Unlocks the second Easy mission directly, which has two spots, so the test can check the
        // objective count moving from one spot to the next.
        Levels.levelRecordsEasy[0].missionRecord[1].interactable = true;
        Run("wait 2", "click Main/Easy", "click Easy/Level1/Mission2", "wait 1");
        Assert.Contains("HUD/timerUI: 01:00:00", Show());
        // After the 3.5 s countdown, holding gas for one second moves the truck forward past z =
        // 1. The spot arrow then points straight ahead, which the assert checks to one decimal.
        Run("wait 3.5", "down HUD/Left/Gas", "wait 1", "up HUD/Left/Gas");
        Assert.True(GameManager.instance.currentCar.transform.position.z > 1);
        Assert.Equal(0, Commands.Find("HUD/SpotFinder/Arrow", true).transform.eulerAngles.z, 1);
        Enter(1);
        // In park gear the park timer image shows 2 after 1.5 s. Two more seconds complete the
        // spot, and the clock has dropped from 01:00:00 to somewhere in 00:50 to 00:58.
        Run("slide HUD/Left/Gear 0", "wait 1.5");
        Assert.Contains("HUD/ParkTimer: [image 2]", Show());
        Run("wait 2");
        string screen = Show();
        Assert.Contains("HUD/Objectives: 1 / 2", screen);
        Assert.Equal("Spot2", GameHud.instance.findSpot.worldObject.name);
        Assert.Matches("HUD/timerUI: 00:5[0-8]", screen);
        Park(2);
        Assert.Contains("menus: Completed", Show());
    }

    [Fact]
    public void Finish_ShowsTimeStarsAndRewardAndSavesTheProgress()
    {
        StartMission();
        Park(1);
        Run("wait 4");
        string screen = Show();
        // Reads the time shown for this run so it can be compared with the best time, and with the
        // saved record once that record is formatted the same way.
        string taken = Regex.Match(screen, "Completed/currentTime: (.*)").Groups[1].Value;
        Assert.Contains("Completed/yourBestTime: " + taken, screen);
        Assert.Contains("Completed/Stars/Star3: [image]", screen);
        Assert.Contains("Completed/reward: 100", screen);
        // The first win pays 100 from nothing, gives three stars and unlocks mission 2. The
        // progress is also written into the LevelEasyRecord preference as XML.
        Assert.Equal(100, Data.totalmoney);
        var saved = Levels.levelRecordsEasy[0].missionRecord;
        Assert.Equal((3, true), (saved[0].starsScore, saved[1].interactable));
        Assert.Equal(taken, TimerUI.FormatedTimeString(saved[0].record));
        Assert.Contains("<starsScore>3</starsScore>", PlayerPrefs.GetString("LevelEasyRecord"));
    }

    [Fact]
    public void Fail_OutOfTime_OpensTheFailedMenuWithReasonAndSpots()
    {
        StartMission();
        // The clock starts at 01:00:00, so 61 seconds after the countdown it has run out. The
        // failed menu lists spot 1 as unparked.
        Run("wait 61");
        string screen = Show();
        Assert.Contains("menus: Failed", screen);
        Assert.Contains("Failed/Reason: Out Of Time!", screen);
        Assert.Contains("Failed/Objectives/Spot1/Text: ParkSpot 0: --:--:--", screen);
    }

    [Fact]
    public void Rewind_PaysACoinWindsTimeBackAndRestartsFromTheCountdown()
    {
        StartMission();
        // A hit with strength 20 on the cone fails the mission. Rewinding costs one of the 5
        // starting coins, leaving 4. The timer then carries on from its value at the failure,
        // about 2 s further after the 2.1 s wait, with the countdown running again.
        Run("wait 5", "hit Truck/Body Cone 20");
        float failedAt = GameHud.instance.timerUI.time;
        Run("click Failed/Rewind", "wait 2.1");
        Assert.Equal(4, Data.totalCoins);
        Assert.InRange(GameHud.instance.timerUI.time, failedAt + 1.9f, failedAt + 2.2f);
        Assert.Equal(GameManager.GameState.GameStartUp, GameManager.instance.state.currentState);
        Assert.Contains("HUD/CountDown/Count", Show());
        Run("wait 4");
        Assert.Equal(GameManager.GameState.GameInProgress, GameManager.instance.state.currentState);
    }

    [Fact]
    public void MenusInPlay_PauseResumeReplayMainMenuAndNext()
    {
        StartMission();
        Run("click HUD/Pause", "wait 0.1");
        // The second line that show prints is the open menus line, as the first is the scene.
        // Pausing stops time at scale 0, and Escape brings it back to 1.
        Assert.Equal((0f, "menus: Pause"), (Time.timeScale, Show().Split('\n')[1].Trim()));
        Run("key Escape");
        Assert.Equal(1f, Time.timeScale);
        GameManager first = GameManager.instance;
        // Pausing with P and replaying with R reloads the scene, so a new GameManager replaces the
        // old one.
        Run("key P", "key R", "wait 1");
        Assert.NotSame(first, GameManager.instance);
        Run("wait 4.5");
        Park(1);
        Run("click Completed/Next", "wait 1");
        // Next after a win moves the level manager to mission index 1; P then M returns to the
        // main menu.
        Assert.Equal(1, Levels.currentMissions);
        Run("key P", "key M", "wait 1");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Camera_ButtonSwitchesTheCarCameraAndShowsTheNextMode()
    {
        StartMission();
        // The camera starts on the back view. Pressing Top moves the main camera under TopCamera,
        // and the label then sits on Inside, the next mode.
        Assert.Equal("BackCamera", Camera.main.transform.parent.name);
        Run("click HUD/CameraModes/Top");
        Assert.Equal("TopCamera", Camera.main.transform.parent.name);
        string screen = Show();
        Assert.Contains("HUD/CameraModes/Inside/Label", screen);
        Assert.DoesNotContain("HUD/CameraModes/Top/Label", screen);
    }

    [Fact]
    public void Garage_BrowsesTurnsBuysAfterConfirmingAndTheMissionSpawnsTheCar()
    {
        // With 2000 added, Previous from the first car wraps to the bus at $3,000. Two Nexts land
        // on car 1 at $1500, and buying it after the confirm leaves 500 with car 1 selected. The
        // next mission then spawns the Tanker.
        Data.AddMoney(2000);
        Run("wait 2", "click Main/Garage", "click Garage/Previous", "wait 1");
        string bus = Show();
        Assert.Contains("Garage/Info/itemName: Bus", bus);
        Assert.Contains("Garage/Info/health: [slider 1]", bus);
        Assert.Contains("Garage/Price: $3,000", bus);
        Run("click Garage/Next", "click Garage/Next", "drag Garage/TouchPanel 100 0", "wait 0.5");
        Assert.NotEqual(0, Object.FindObjectOfType<GarageMenu>().currentShopItem.spawnPoint.eulerAngles.y);
        Run("click Garage/Buy");
        Assert.Contains("BuyConfirm/Text: Do you want to spend $1500", Show());
        Run("click BuyConfirm/Yes");
        Assert.Equal((500, 1), (Data.totalmoney, Data.currentCarNumber));
        Assert.Contains("Garage/Selected/Label", Show());
        Run("click Garage/Back", "click Main/Easy", "click Easy/Level1/Mission1", "wait 1");
        Assert.Equal("Tanker(Clone)", GameManager.instance.currentCar.name);
    }

    [Fact]
    public void Leaderboard_SignsInAndLoadsTheLevelsBoardWithThePlayersPlace()
    {
        // Finishes the four Easy Level1 missions with times 10 to 13. The board holds only this
        // player's score, so the player's place is 1.
        for (int mission = 0; mission < 4; mission++)
        {
            Levels.currentMissions = mission;
            Levels.CompleteMission(10 + mission, 30, LevelManager.Difficulty.easy);
        }
        Run("wait 2", "click Main/Easy", "click Easy/Level1/Leaderboard");
        string board = Show();
        Assert.Contains("[game service] sign-in succeeded", Output);
        Assert.Contains("Leaderboard/playerPosition: 1", board);
        Assert.Contains("Leaderboard/playerTime: 00:11:00", board);
        Assert.Contains("Leaderboard/Rows/Content/Row(Clone)/nickName: Player", board);
    }

    [Fact]
    public void Coins_AFreeCoinOnTheGridForAnAdAfterYesAndOneFromTheGetCoinButton()
    {
        // Declining the ad leaves the 5 starting coins. Accepting it plays one rewarded video,
        // which after 2.5 s gives 6, and the shop's free coin then gives 7.
        Run("wait 2", "click Main/Easy", "click Easy/Level1/Coin1", "click YesNo/No");
        Assert.Equal(5, Data.totalCoins);
        Run("click Easy/Level1/Coin1", "click YesNo/Yes", "wait 2.5");
        Assert.Equal(6, Data.totalCoins);
        Assert.Single(Regex.Matches(Output, "rewarded video"));
        Run("click Easy/Back", "click Main/Shop", "click Shop/FreeCoin");
        Assert.Equal(7, Data.totalCoins);
    }

    [Fact]
    public void Shop_APackIsRefusedByTheUnpaidStoreWithItsMessage()
    {
        // GameTest installs an unpaid store, so the coin pack fails with the payment message and
        // the coins stay at 5.
        Run("wait 2", "click Main/Shop", "click Shop/Coins");
        Assert.Contains("PurchaseFailed/Text: Purchase failed: payment was not completed", Show());
        Assert.Equal(5, Data.totalCoins);
    }

    [Fact]
    public void RewardVideo_AfterAWinAddsTheRewardAgainAndCountsItOnTheMenu()
    {
        StartMission();
        Park(1);
        // Watching the ad after a 100 win brings the money to 200, and the menu's reward then
        // reads 150.
        Run("wait 3", "click Completed/WatchAd", "wait 1.5");
        Assert.Equal(200, Data.totalmoney);
        Assert.Contains("Completed/reward: 150", Show());
    }

    [Fact]
    public void RatePrompt_OnTheFifthStart()
    {
        // The counter sits at 4 before this start, so this is the fifth. The rate menu opens
        // beside Main, and the counter is reset to 0.
        PlayerPrefs.SetInt("rateMe", 4);
        Run("wait 2");
        Assert.Contains("menus: Main, Rate", Show());
        Assert.Equal(0, PlayerPrefs.GetInt("rateMe"));
    }

    [Fact]
    public void Achievements_ParkingGearsAndWinsMoveTheirProgress()
    {
        StartMission();
        Park(1);
        // One park of mission 1 sets the progress of the ParkCar, SwitchGear and Win achievements
        // each to 1, and reports Win at 10%.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { "ParkCar", "SwitchGear", "Win" }.Select(a => PlayerPrefs.GetInt("achievement_achievement." + a)));
        Assert.Contains("[game service] achievement achievement.Win at 10%", Output);
    }

    [Fact]
    public void Props_ConeWarnsWhileTheCarIsNearAndFallsOnAHitAndTheSignsLightGoesOut()
    {
        StartMission();
        // While the truck is inside the cone's trigger, the cone stays up and shows its warning
        // icon; leaving hides the icon. After a hit the icon no longer returns, and a hit on the
        // sign turns its light off.
        Run("enter Truck Cone", "wait 1.2");
        Assert.True(Commands.Find("Cone", true).GetComponent<DestructCone>().isUp);
        Assert.True(Commands.Find("Cone/IconHolder", false).activeSelf);
        Run("exit Truck Cone", "wait 1.2");
        Assert.False(Commands.Find("Cone/IconHolder", false).activeSelf);
        Run("hit Truck/Body Cone 1", "enter Truck Cone", "wait 1.2");
        Assert.False(Commands.Find("Cone/IconHolder", false).activeSelf);
        Run("hit Truck/Body RoadSign 1");
        Assert.False(Commands.Find("RoadSign/Post/Light", false).activeSelf);
    }

    [Fact]
    public void SavedData_MoneyCoinsCarsAndProgressSurviveARestart()
    {
        StartMission();
        Park(1);
        Data.totalCoins = 2;
        Data.purchasedCars.Add(1);
        Data.SetCar(1);
        // Saves, then starts the game again without clearing the preferences, so everything must
        // come back from the stored data: 100 money, 2 coins, car 1, three stars and mission 2
        // unlocked.
        Data.Save();
        Game.Start();
        Run("wait 2", "click Main/Easy");
        Assert.Equal((100, 2, 1), (Data.totalmoney, Data.totalCoins, Data.currentCarNumber));
        Assert.Equal(new[] { 1 }, Data.purchasedCars);
        string grid = Show();
        Assert.Contains("Easy/Level1/Mission1/Star3: [image]", grid);
        Assert.DoesNotContain("Easy/Level1/Mission2: [locked]", grid);
    }

    [Fact]
    public void UiMotion_BouncesWobblesAndTiltsWhileHeld()
    {
        Run("wait 2");
        // The Garage button's scale keeps changing on the menu. Holding Shop tilts it to 25
        // degrees; releasing returns it to 0, and the shop's Coins button scale stays between 1.01
        // and 1.09.
        float wobble = Commands.Find("Main/Garage", true).transform.localScale.x;
        Run("wait 0.5", "down Main/Shop", "wait 0.4");
        Assert.NotEqual(wobble, Commands.Find("Main/Garage", true).transform.localScale.x);
        Assert.Equal(25, Commands.Find("Main/Shop", true).transform.eulerAngles.x, 1);
        Run("up Main/Shop", "wait 0.4", "click Main/Shop", "wait 0.6");
        Assert.Equal(0, Commands.Find("Main/Shop", false).transform.eulerAngles.x, 1);
        Assert.InRange(Commands.Find("Shop/Coins", true).transform.localScale.x, 1.01f, 1.09f);
    }
}
