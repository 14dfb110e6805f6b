using UnityEngine;

/// <summary>
/// Plays the part of Unity's player: registers the three scenes in build order and starts the game
/// from scene 0.
/// </summary>
public static class Game
{
    static bool registered;

    /// <summary>
    /// Starts the game afresh, as a new run of the program does; PlayerPrefs are read again from their file.
    /// </summary>
    public static void Start()
    {
        if (!registered)
        {
            Player.AddScene("Initialization", InitializationScene.Create);
            Player.AddScene("MainMenu", MainMenuScene.Create);
            Player.AddScene("ParkingGame", ParkingGameScene.Create);
            registered = true;
        }
        Player.Reset();
        Player.LoadScene(0);
    }
}
