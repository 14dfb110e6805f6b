using System;
using WelbeVel.Common;

/// <summary>
/// The game service's leaderboard ids, listed by name: a leaderboard prefix plus the level.
/// </summary>
public class SocialManager : Singleton<SocialManager>
{
    [Serializable]
    public class Leaderboard
    {
        public string name;
        public string id;
    }

    public Leaderboard[] leaderboards;

    public string GetLeaderBoardID(string name)
    {
        Leaderboard leaderboard = Array.Find(leaderboards, board => board.name == name);
        return leaderboard != null ? leaderboard.id : null;
    }
}
