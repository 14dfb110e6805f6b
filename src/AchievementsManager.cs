using System;
using UnityEngine;
using WelbeVel.Common;

/// <summary>
/// Keeps each achievement's progress in PlayerPrefs and reports it to the game service as a percentage
/// of its steps.
/// </summary>
public class AchievementsManager : Singleton<AchievementsManager>
{
    public enum AchievementsType { RewindTime, CompleteLevel, ParkCar, SwitchGear, BuyACar, BuyIAP, Win, Lose }

    [Serializable]
    public class Achievement
    {
        public AchievementsType type;
        public string id;
        public int steps = 1;
    }

    public Achievement[] achievements;

    /// <summary>
    /// Adds value to the progress of each achievement of that type, or sets it when setValue is true.
    /// </summary>
    public void ProgressAchievement(AchievementsType type, int value, bool setValue = false)
    {
        foreach (Achievement achievement in achievements)
        {
            if (achievement.type != type)
            {
                continue;
            }
            string key = "achievement_" + achievement.id;
            int progress = setValue ? value : PlayerPrefs.GetInt(key, 0) + value;
            PlayerPrefs.SetInt(key, progress);
            Social.ReportProgress(achievement.id, Math.Min(100.0, progress * 100.0 / achievement.steps), success => { });
        }
    }
}
