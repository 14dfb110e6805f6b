using WelbeVel;
using WelbeVel.Menus;
using WelbeVel.Common;
using UnityEngine;
using UnityEngine.UI;


public class MissionFailedMenu : MonoBehaviour, IMenuActive {

	public Objectives objectives;
    public GameObject rewind;
    public GameObject watchAdrewind;
    public Text missionFailText;

    public void MenuActive()
    {
        // Every activation counts as a loss.
        Singleton<AchievementsManager>.Instance.ProgressAchievement(AchievementsManager.AchievementsType.Lose, 1);
        objectives.SetObjectives();

        // Same as totalCoins < 1; a player who cannot pay a coin gets the watchAdrewind object, and
        // a player who can gets rewind.
        if(Singleton<GameData>.Instance.totalCoins - 1 < 0)
        {
            rewind.gameObject.SetActive(false);
            watchAdrewind.gameObject.SetActive(true);
        }
        else
        {
            rewind.gameObject.SetActive(true);
            watchAdrewind.gameObject.SetActive(false);
        }
	}

}
