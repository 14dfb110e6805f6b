/*
 * Builds the mission selection screen for one difficulty from LevelManager's records. For each
 * level it numbers the buttons consecutively across levels and enables those whose record is
 * interactable, plus the very first mission. It also shows stars, toggles the locked and unlocked
 * pillar objects and shows the needed star count. Enabled buttons start missions through
 * OnLevelButtonsClick, which first stores this screen's difficulty in LevelManager. Setup reruns
 * on Start and on every MenuActive, and it may reveal one free-coin pickup on the highest unlocked
 * level.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Common;
using WelbeVel.Menus;

public class MissionSelectMenu : MonoBehaviour, IMenuActive {
    /// <summary>
    /// Scene references for one level's block, matched by index to LevelManager's level records.
    /// </summary>
    [System.Serializable]
    public class Level
    {
        [Header("Buttons")]
        public LevelButton[] levelButton;
        public LeaderboardButton leaderBoardButton;

        [Header("Pillar")]
        public GameObject[] locked;
        public GameObject[] unLocked;

        [Header("Coins")]
        public GameObject[] coins;

        [Header("Level score")]
        public Image star;
        public Text totalstars;
    }

    public ScrollRect scrollRect;
    public Level[] levels;
    public LevelManager.Difficulty difficulty;
    // Use this for initialization
    private void Start ()
    {
        SetupMissionSelect();
    }


    void SetupMissionSelect()
    {
        LevelManager levelManager = Singleton<LevelManager>.Instance;

        int mission = 1;
        int buttonCount = 0;
        int currentMaximum = 0;

        for (int levelindex = 0; levelindex < levels.Length; levelindex++)
        {
            Level level = levels[levelindex];
            // The easy record is only a default, which the switch below replaces.
            LevelManager.LevelRecord levelRecord = levelManager.levelRecordsEasy[levelindex];

            switch (difficulty)
            {
                case LevelManager.Difficulty.easy:
                    levelRecord = levelManager.levelRecordsEasy[levelindex];
                    break;
                case LevelManager.Difficulty.hard:
                    levelRecord = levelManager.levelRecordsHard[levelindex];
                    break;
                default:
                    levelRecord = levelManager.levelRecordsEasy[levelindex];
                    break;
            }


            // Each button index needs a matching mission record, since missionRecord[missionIndex]
            // is read without a bounds check.
            for (int missionIndex = 0; missionIndex < level.levelButton.Length; missionIndex++)
            {
                LevelButton levelButton = level.levelButton[missionIndex];

                Debug.Log(levelRecord.missionRecord.Count + "m " + missionIndex + "--" + difficulty);
                Debug.Log("level R length + " + levelRecord.missionRecord.Count + "  m: " + missionIndex + "    " + level.levelButton.Length);
                LevelManager.LevelRecord.MissionRecord missionRecord = levelRecord.missionRecord[missionIndex];

                // mission keeps counting across levels, so with five buttons per level the first
                // button of the second level reads 6.
                levelButton.text.text = mission.ToString();
                // Listeners are cleared because setup runs again on every MenuActive. Without
                // this, each reopen would add another click handler.
                levelButton.button.onClick.RemoveAllListeners();
                // The first mission of the first level is always playable, even when its record is
                // not interactable.
                if (missionRecord.interactable || (levelindex == 0 && missionIndex == 0))
                {
                    levelButton.SetButtonActive(true);

                    levelButton.level = levelindex;
                    levelButton.mission = missionIndex;

                    // levelButton is a new local in each iteration, so each lambda captures its
                    // own button.
                    levelButton.button.onClick.AddListener
                    (() =>
                    {
                        OnLevelButtonsClick(levelButton);
                    });

                    buttonCount++;
                }
                else
                {
                    levelButton.SetButtonActive(false);
                }

                levelButton.SetStarsActive(missionRecord.starsScore);
                mission++;
            }

            // Levels are scanned in order, so currentMaximum ends as the highest-indexed unlocked
            // level, or 0 if none is unlocked.
            if (levelRecord.unlocked)
            {
                currentMaximum = levelindex;
            }

            for (int i = 0; i < level.locked.Length; i++)
            {
                level.locked[i].SetActive(!levelRecord.unlocked);
            }

            for (int i = 0; i < level.unLocked.Length; i++)
            {
                level.unLocked[i].SetActive(levelRecord.unlocked);
            }

            level.leaderBoardButton.gameObject.SetActive(true);
            level.star.gameObject.SetActive(levelRecord.levelCompleted);
            // GetNeededStars counts for LevelManager.difficulty, so this grid's difficulty is set
            // for the count and the clicked one put back.
            LevelManager.Difficulty clickedDifficulty = levelManager.difficulty;
            levelManager.difficulty = difficulty;
            level.totalstars.text = levelManager.GetNeededStars(levelindex).ToString();
            levelManager.difficulty = clickedDifficulty;

            level.leaderBoardButton.level = levelindex;
        }

      
        if (Singleton<GameData>.Instance.LastTimeFreeCoin())
        {
            // Picks a coin slot from the enabled-button count. For example, 13 buttons gives 13 %
            // 10 = 3, then 3 / 2 = 1, so coins[1] is used. Results run from 0 to 4, so that level
            // needs at least five coin objects.
            int ceilIndex = buttonCount % 10;
            ceilIndex /= 2;

            levels[currentMaximum].coins[ceilIndex].gameObject.SetActive(true);
        }
    }

    public void MenuActive()
    {
        SetupMissionSelect();
    }

    void OnLevelButtonsClick(LevelButton levelButton)
    {
        Singleton<LevelManager>.Instance.difficulty = difficulty;
       

        // From a level's fourth button on (mission index above 2), an unrated game asks for a
        // rating half the time. The first callback marks the game rated and saves it, and the
        // second starts the mission.
        if (levelButton.mission > 2 && Singleton<GameData>.Instance.gameGotRated == false && Random.value > 0.5f)
        {
            MenuManager.instance.MessageBox("Do you like to rate this game?", MessageType.RateMe, () => { Singleton<GameData>.Instance.gameGotRated = true; Singleton<GameData>.Instance.Save(); }, () => { Singleton<LevelManager>.Instance.StartMission(levelButton.level, levelButton.mission); });
        }
        else
        {
            Singleton<LevelManager>.Instance.StartMission(levelButton.level, levelButton.mission);
        }
    }
}
