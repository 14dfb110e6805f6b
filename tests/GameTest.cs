using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test as a first run of the game: empty PlayerPrefs, the store unpaid, the game service
/// online, at scene 0. Keeps what the game writes to the console.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly string prefs = Path.Combine(Path.GetTempPath(), "parking-tests-" + Environment.ProcessId + ".json");
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
        Environment.SetEnvironmentVariable("SOCIAL_OFFLINE", null);
        Billing.Store.current = new Billing.Store();
        PlayerPrefs.DeleteAll();
        Console.SetOut(output);
        Game.Start();
    }

    public void Dispose() => Console.SetOut(console);

    protected static GameData Data => GameData.Instance;
    protected static LevelManager Levels => LevelManager.Instance;
    protected string Output => output.ToString();

    protected void Run(params string[] commands)
    {
        foreach (string command in commands) Commands.Run(command);
    }

    /// <summary>What the show command prints now.</summary>
    protected string Show()
    {
        int from = output.GetStringBuilder().Length;
        Commands.Run("show");
        return output.ToString().Substring(from);
    }

    /// <summary>From the logo to the mission, through the grid, until the countdown is over.</summary>
    protected void StartMission(string grid = "Easy", string button = "Level1/Mission1") =>
        Run("wait 2", "click Main/" + grid, "click " + grid + "/" + button, "wait 4.5");

    /// <summary>Puts the car and its trailer over every box of the spot, in drive.</summary>
    protected void Enter(int spot, string car = "Truck") => Run(
        "place " + car + " " + (spot - 1) * 6 + " 0 20 0",
        $"enter {car} Mission/Spot{spot} Mission/Spot{spot}/Front Mission/Spot{spot}/Back",
        $"enter {car}/Trailer Mission/Spot{spot}/Back");

    /// <summary>Parks in the spot in gear 0 and waits out the park timer.</summary>
    protected void Park(int spot, string car = "Truck")
    {
        Enter(spot, car);
        Run("slide HUD/Left/Gear 0", "wait 3.5");
    }
}
