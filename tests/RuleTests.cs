/*
 * Exercises the game's rules through xUnit facts. Most facts drive play with scripted commands
 * passed to Run, such as wait, click, hit, place, enter, exit and drag. They then check the screen
 * text from Show, the logged Output, or fields on Levels, Data and GameManager. Other facts call
 * Levels.CompleteMission directly with a time, a second value and a difficulty. In those facts,
 * setting Levels.currentMissions first picks the mission being completed.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The rules, branches and error paths that play rests on.
/// </summary>
public class RuleTests : GameTest
{
    /// <summary>A store that takes payment: only the tests may use one.</summary>
    class PayingStore : Billing.Store
    {
        /// <summary>
        /// Answers every purchase at once with success and an empty message. This lets the shop
        /// fact reach the received-pack screens without a real store.
        /// </summary>
        public override void Purchase(string productId, Action<bool, string> answer) => answer(true, "");
    }

    const LevelManager.Difficulty Easy = LevelManager.Difficulty.easy;

    [Fact]
    public void CompleteMission_OpensTheNextMissionAndKeepsStarsOnlyForABetterTime()
    {
        var records = Levels.levelRecordsEasy[0].missionRecord;
        // A first finish in 20 records 20 with three stars and opens mission two. A slower 25
        // leaves both untouched. A faster 10 with a second value of 5 replaces the record and
        // drops the stars to zero.
        Levels.CompleteMission(20, 40, Easy);
        Assert.Equal((20f, 3, true), (records[0].record, records[0].starsScore, records[1].interactable));
        Levels.CompleteMission(25, 50, Easy);
        Assert.Equal((20f, 3), (records[0].record, records[0].starsScore));
        Levels.CompleteMission(10, 5, Easy);
        Assert.Equal((10f, 0), (records[0].record, records[0].starsScore));
    }

    [Fact]
    public void CompleteMission_OpensTheNextLevelOnceItsStarsAreEarnedAndReportsOnlyABetterAverage()
    {
        // Finishing all four missions of level one in 20 each completes the level. These finishes
        // do not earn enough stars to unlock level two.
        for (int mission = 0; mission < 4; mission++)
        {
            Levels.currentMissions = mission;
            Levels.CompleteMission(20, 10, Easy);
        }
        Assert.Equal((true, false), (Levels.levelRecordsEasy[0].levelCompleted, Levels.levelRecordsEasy[1].unlocked));
        Levels.currentMissions = 0;
        // Replaying mission one in 16 unlocks level two and its first mission. It reports the
        // average (16 + 20 + 20 + 20) / 4 = 19 to the leaderboard.
        Levels.CompleteMission(16, 30, Easy);
        Assert.True(Levels.levelRecordsEasy[1].unlocked && Levels.levelRecordsEasy[1].missionRecord[0].interactable);
        Assert.Contains("[game service] score 19 reported to leaderboard.easy_level_0", Output);
        Levels.currentMissions = 1;
        // A slower 30 on mission two is no improvement, so the log must still hold exactly one
        // report.
        Levels.CompleteMission(30, 30, Easy);
        Assert.Single(Regex.Matches(Output, "reported to"));
    }

    [Fact]
    public void Damage_CostsHealthByImpactSpeedOnlyWhileDrivingAndTooMuchFails()
    {
        // The first hit lands one second after the mission is chosen, and a second speed-10 hit
        // lands 3.5 seconds later. Health is checked at 50 only after both hits, and a third
        // speed-10 hit must fail the mission.
        Run("wait 2", "click Main/Easy", "click Easy/Level1/Mission1", "wait 1", "hit Truck/Body Cone 10");
        Run("wait 3.5", "hit Truck/Body RoadSign 10", "wait 1");
        Assert.Contains("HUD/Health: [slider 50]", Show());
        Run("hit Truck/Body RoadSign 10");
        Assert.Contains("Failed/Reason: Too Much Damage!", Show());
    }

    [Fact]
    public void Rewind_WithoutACoinShowsTheWatchAdAndTheRewindButtonDoesNothing()
    {
        StartMission();
        Data.totalCoins = 0;
        // A cone hit at speed 20 ends the mission while no rewind coin is held.
        Run("hit Truck/Body Cone 20");
        string screen = Show();
        Assert.Contains("Failed/WatchAd/Label", screen);
        Assert.DoesNotContain("Failed/Rewind/Label", screen);
        // The Rewind button is not shown, so it is found and clicked directly to prove it leaves
        // the game over.
        Player.Click(Commands.Find("Failed/Rewind", false));
        Assert.Equal(GameManager.GameState.GameOver, GameManager.instance.state.currentState);
        Run("click Failed/WatchAd");
        // Watching the ad restarts the mission without granting a coin.
        Assert.Equal((0, GameManager.GameState.GameStartUp), (Data.totalCoins, GameManager.instance.state.currentState));
    }

    [Fact]
    public void Garage_TooLittleMoneyOpensInsufficientFundsAndACancelledBuyIsNeverMade()
    {
        // Buying the car after the first press of Next with no added money opens the
        // insufficient-funds message.
        Run("wait 2", "click Main/Garage", "click Garage/Next", "click Garage/Buy");
        Assert.Contains("NoMoney/Text: Not enough money for this car", Show());
        Data.AddMoney(5000);
        // The cancelled purchase must leave no car bought and no money spent before the next
        // purchase is made.
        Run("click NoMoney/OK", "click Garage/Next", "click Garage/Buy", "click BuyConfirm/No");
        Run("click Garage/Next", "click Garage/Next", "click Garage/Buy", "click BuyConfirm/Yes");
        Assert.Equal(new[] { 2 }, Data.purchasedCars);
        // Only the confirmed car is owned, and 2000 of the added 5000 is left.
        Assert.Equal(2000, Data.totalmoney);
    }

    [Fact]
    public void Garage_AtALowFrameRateATurnedPreviewComesToRest()
    {
        Run("wait 2", "click Main/Garage", "click Garage/Next");
        Transform car = UnityEngine.Object.FindObjectOfType<GarageMenu>().currentShopItem.spawnPoint;
        // A 0.05-second frame time is 20 frames a second. After the drag and half a second, the
        // yaw must not change over the next half second. The finally block restores 1/60 even when
        // an assertion fails.
        Player.frameTime = 0.05f;
        try
        {
            Run("drag Garage/TouchPanel 100 0", "wait 0.5");
            float yaw = car.eulerAngles.y;
            Run("wait 0.5");
            Assert.Equal(yaw, car.eulerAngles.y);
        }
        finally { Player.frameTime = 1f / 60; }
    }

    [Fact]
    public void Leaderboard_AFailedSignInSaysSo()
    {
        // Setting this variable to 1 makes the leaderboard sign-in fail, which opens the
        // NoConnection message.
        Environment.SetEnvironmentVariable("SOCIAL_OFFLINE", "1");
        Run("wait 2", "click Main/Easy", "click Easy/Level1/Leaderboard");
        Assert.Contains("NoConnection/Text: Fail to login", Show());
    }

    [Fact]
    public void Shop_APaidPackIsReceivedTurnsAdsOffAndAsksForARating()
    {
        Billing.Store.current = new PayingStore();
        Run("wait 2", "click Main/Shop", "click Shop/Coins");
        string screen = Show();
        Assert.Contains("menus: Rate, PurchaseDone", screen);
        Assert.Contains("PurchaseDone/Text: You have received 5 rewind", screen);
        // The coin pack gives 10 coins and turns ads off. The Rate prompt opens together with the
        // purchase message.
        Assert.Equal((10, true), (Data.totalCoins, Data.noAds));
        Run("click Rate/No", "click PurchaseDone/OK", "click Shop/Money");
        Assert.Equal(5000, Data.totalmoney);
        Assert.Equal(1, PlayerPrefs.GetInt("achievement_achievement.BuyIAP"));
    }

    [Fact]
    public void Coins_ToppedUpToThreeOnceADayAFreeCoinAtMostHourlyAndMoneyNeverBelowZero()
    {
        Run("wait 0.1");
        // The first start grants 5 coins.
        Assert.Equal(5, Data.totalCoins);
        Data.totalCoins = 1;
        // Restarting on the same day leaves a lower count of 1 as it is.
        Game.Start();
        Run("wait 0.1");
        Assert.Equal(1, Data.totalCoins);
        // The date is stored as a file-time string. Moving it two days back makes the next start
        // top the coins up to 3.
        PlayerPrefs.SetString("freeCoinsDate", DateTime.Now.AddDays(-2).ToFileTime().ToString());
        Game.Start();
        Run("wait 0.1");
        Assert.Equal(3, Data.totalCoins);
        Assert.True(Data.LastTimeFreeCoin());
        Data.AddFreeCoin();
        Assert.False(Data.LastTimeFreeCoin());
        // Moving the last free coin two hours back and reloading allows another free coin. At 80
        // coins none is offered.
        PlayerPrefs.SetString("randomCoinDate", DateTime.Now.AddHours(-2).ToFileTime().ToString());
        Data.Load();
        Assert.True(Data.LastTimeFreeCoin());
        Data.totalCoins = 80;
        Assert.False(Data.LastTimeFreeCoin());
        Data.AddMoney(-500);
        // Taking 500 from no money stops at zero instead of going negative.
        Assert.Equal(0, Data.totalmoney);
    }

    [Fact]
    public void ParkSpot_GoodBadWrongDirectionNotParkedAndTheTrailer()
    {
        StartMission();
        ParkSpot spot = Commands.Find("Mission/Spot1", true).GetComponent<ParkSpot>();
        Color Shown() => spot.meshRenderer[0].sharedMaterial.GetColor("_Color");
        // Touching the spot and only its front marker shows the bad colour. Adding the back marker
        // shows the good colour and the P arrow.
        Run("place Truck 0 0 20 0", "enter Truck Mission/Spot1 Mission/Spot1/Front");
        Assert.Equal(spot.badParkedColor, Shown());
        Run("enter Truck Mission/Spot1/Back");
        Assert.Equal(spot.goodParkedColor, Shown());
        Assert.Contains("HUD/Left/Gear/ArrowP: [image]", Show());
        // Changing only the last place argument from 0 to 180 turns the truck around, and the
        // timer shows the wrong-way image.
        Run("place Truck 0 0 20 180");
        Assert.Contains("HUD/ParkTimer: [image WrongWay]", Show());
        Run("exit Truck Mission/Spot1 Mission/Spot1/Front Mission/Spot1/Back");
        Assert.Equal(spot.notParkedColor, Shown());
        Assert.Contains("Mission(Clone)/Spot1/ParkingText: Park here", Show());
        // The trailer goes through the same bad-then-good sequence.
        Run("enter Truck/Trailer Mission/Spot1 Mission/Spot1/Back");
        Assert.Equal(spot.badParkedColor, Shown());
        Run("enter Truck/Trailer Mission/Spot1/Front");
        Assert.Equal(spot.goodParkedColor, Shown());
    }

    [Fact]
    public void CompletedStars_StopAtTheStarsEarned()
    {
        StartMission();
        // With the timer at 21 when parking, the completed screen shows the second star and no
        // third.
        GameHud.instance.timerUI.time = 21;
        Park(1);
        Run("wait 3");
        string screen = Show();
        Assert.Contains("Completed/Stars/Star2: [image]", screen);
        Assert.DoesNotContain("Completed/Stars/Star3", screen);
    }

    [Fact]
    public void RatePrompt_FromTheGridCancelStartsTheMissionAndOnEveryFourthFinishConfirmRates()
    {
        // A finish count of 3 and a fixed random seed make the rate prompt repeatable, and the
        // fourth mission is opened so it can be chosen.
        PlayerPrefs.SetInt("rateMeFinish", 3);
        Levels.levelRecordsEasy[0].missionRecord[3].interactable = true;
        UnityEngine.Random.InitState(0);
        Run("wait 2", "click Main/Easy", "click Easy/Level1/Mission4");
        Assert.Contains("menus: Easy, Rate", Show());
        Run("click Rate/No", "wait 5.5");
        // Declining the prompt still loads ParkingGame with the zero-based mission index 3.
        Assert.Equal(("ParkingGame", 3), (SceneManager.GetActiveScene().name, Levels.currentMissions));
        Park(1);
        Park(2);
        Assert.Contains("menus: Completed, Rate", Show());
        Run("click Rate/Yes");
        Assert.True(Data.gameGotRated);
    }

    [Fact]
    public void Cone_ACarHitOnAStandingConeTakesDownItsWarning()
    {
        StartMission();
        // The truck first stands on the cone, then hits it at speed 3 once 1.5 seconds have
        // passed. After that the cone's warning icon must be gone.
        Run("enter Truck Cone", "wait 1.5", "hit Truck/Body Cone 3", "wait 1");
        Assert.DoesNotContain("Cone/IconHolder/Warning", Show());
    }

    [Fact]
    public void Leaderboard_AnEmptyBoardShowsNoRowsOfTheBoardBefore()
    {
        // Completing level one on Easy and on Hard gives boards to open.
        foreach (var difficulty in new[] { Easy, LevelManager.Difficulty.hard })
        {
            for (int mission = 0; mission < 4; mission++)
            {
                Levels.currentMissions = mission;
                Levels.CompleteMission(10, 30, difficulty);
            }
        }
        // Opening board one and then board two must show board 2 and no rows carried over from
        // board one.
        Run("wait 2", "click Main/Hard", "click Hard/Level1/Leaderboard", "click Leaderboard/Back", "click Hard/Level2/Leaderboard");
        string board = Show();
        Assert.Contains("Leaderboard/boardNumberText: 2", board);
        Assert.DoesNotContain("Row(Clone)", board);
    }

    [Fact]
    public void MissionGrid_CountsTheStarsNeededForItsOwnDifficulty()
    {
        // An Easy finish must not change the Hard grid's star count, which stays at 6.
        StartMission();
        Park(1);
        Run("wait 3.5", "click Completed/MainMenu", "wait 2", "click Main/Hard");
        Assert.Contains("Hard/Level1/StarsNeeded: 6", Show());
    }
}
