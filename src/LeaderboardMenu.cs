/*
 * Shows one Social leaderboard: the local player's rank and time at the top and a list of reused
 * rows below. LoadScores(int) first makes sure the local user is authenticated. It then builds a
 * leaderboard whose ID comes from SocialManager, using a difficulty-specific GameData prefix plus
 * the board number, and loads it. The LoadScores(bool) callback collects the score user IDs and
 * loads their profiles, and ShowScores fills the header and rows. currentBoard remembers the last
 * board, so MenuActive can reload it when the menu opens again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using WelbeVel;
using WelbeVel.Common;
using WelbeVel.Menus;


public class LeaderboardMenu : ScrollMenu, IMenuActive, IMenuInActive
{
    [Header("UI")]
    public Text boardNumberText;
    public Text playerNickName;
    public Text playerPosition;
    public Text playerTime;

    public RawImage profileImage;
    public ScrollRect scrollRect;

    public Color[] rowBackGroundColors;
    public Color normalColor;
    public Color selecedColor;
    public Image loadingIcon;

    [MenuName]
    [Header("Menu")]
    public int failToConnectMenu;
    [Header("Prefab")]
    public LeaderboardRow leaderboardRow;
    [Space]
    public int maxResults = 20;

    private ILeaderboard highScore;
    private List<LeaderboardRow> rows = new List<LeaderboardRow>();
    /// <summary>
    /// -1 means no board has been requested yet, and MenuActive then loads nothing.
    /// </summary>
    private int currentBoard = -1;
    private bool isloading;
    public LevelManager.Difficulty difficulty;


    /// <summary>
    /// Callback of Authenticate. On success it retries LoadScores for the remembered board, which
    /// now passes the authentication check.
    /// </summary>
    private void OnAuthenticated(bool _success)
    {
        if (_success)
        {
            LoadScores(currentBoard);
        }
        else
        {
            ShowMessage("Fail to login");
        }
        isloading = false;
    }

    private void ShowMessage(string message)
    {
        // The arguments false and true fill the same slots that MenuButton passes as
        // closeParentMenu and saveMenuToHistory.
        MessageMenu messageMenu = MenuManager.instance.OpenMenu(failToConnectMenu, false, true).menu.GetComponent<MessageMenu>();
        messageMenu.message = message;
    }

    public void LogOut()
    {
        isloading = false;
    }


    public void LoadScores(int boardNumber)
    {
        currentBoard = boardNumber;

        // Without login this starts authentication and returns; the load carries on from
        // OnAuthenticated.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(OnAuthenticated);
            isloading = true;
            return;
        }

        if (loadingIcon != null)
        {
            loadingIcon.gameObject.SetActive(true);
        }

        // Board numbers are zero-based but shown one-based, so board 0 displays as 1.
        boardNumberText.text = (boardNumber + 1).ToString();

        playerNickName.text = "-";
        playerPosition.text = "-";
        playerTime.text = "--:--:--";

        highScore = Social.CreateLeaderboard();

        // Any difficulty other than hard uses the easy prefix with the board number appended.
        switch (difficulty)
        {
            case LevelManager.Difficulty.easy:
            highScore.id = Singleton<SocialManager>.Instance.GetLeaderBoardID(Singleton<GameData>.Instance.highScorePrefixEasy + boardNumber);
            break;
            case LevelManager.Difficulty.hard:
            highScore.id = Singleton<SocialManager>.Instance.GetLeaderBoardID(Singleton<GameData>.Instance.highScorePrefixHard + boardNumber);
            break;
            default:
            highScore.id = Singleton<SocialManager>.Instance.GetLeaderBoardID(Singleton<GameData>.Instance.highScorePrefixEasy + boardNumber);
            break;
        }


        

        // The method group resolves to the private LoadScores(bool) overload, which runs when
        // loading ends.
        highScore.LoadScores(LoadScores);

    }

    void LoadScores(bool done)
    {
        if (done)
        {
            // The IDs are gathered so that all names come back from one LoadUsers call.
            List<string> guids = new List<string>();

            foreach (var item in highScore.scores)
            {
                guids.Add(item.userID);
            }

            Social.LoadUsers(guids.ToArray(), (users) =>
            {
                ShowScores(highScore, users);
            });
        }
        else
        {
            ShowMessage("Error retrieving leaderboard");
        }
    }

    /// <summary>
    /// Returns null when no loaded profile has the ID, and callers then fall back to "-" or
    /// "Player".
    /// </summary>
    IUserProfile FindUser(IUserProfile[] users, string id)
    {
        return System.Array.Find(users, (u) => { return u.id == id; });
    }


    void ShowScores(ILeaderboard highScore, IUserProfile[] users)
    {
        if (loadingIcon != null)
        {
            loadingIcon.gameObject.SetActive(false);
        }

        // The local player's profile is looked up only when the board holds a score for them.
        IUserProfile user = highScore.localUserScore != null ? FindUser(users, highScore.localUserScore.userID) : null;

        playerNickName.text = user != null ? user.userName: "-";

        if (highScore.localUserScore != null)
        {
            // A rank of 0 is treated as no ranked score, so the placeholders are kept.
            if (highScore.localUserScore.rank == 0)
            {
                playerPosition.text = "-";
                playerTime.text = "--:--:--";
            }
            else
            {
                playerPosition.text = highScore.localUserScore.rank.ToString();
                playerTime.text = UtilityFunctions.FormatedToTime(highScore.localUserScore.value);
            }
        }
        else
        {
            playerPosition.text = "-";
            playerTime.text = "--:--:--";
        }

        SetRowsActive(ref rows, false);
        for (int i = 0; i < highScore.scores.Length; i++)
        {

            // Rows are reused by index, so only the first scores.Length rows get filled and shown;
            // rows left from a longer earlier board stay hidden.
            LeaderboardRow row = CreateRowsIfNotExist<LeaderboardRow>(leaderboardRow, rows, i, scrollRect, rowBackGroundColors);
            row.gameObject.SetActive(true);

            // The local player's own row is tinted with selecedColor, and every other row with
            // normalColor.
            if (highScore.localUserScore != null && highScore.scores[i].userID == highScore.localUserScore.userID)
            {
                row.SetColor(selecedColor);
            }
            else
            {
                row.SetColor(normalColor);
            }

            var scoreUser = FindUser(users, highScore.scores[i].userID);

            row.positionText.text = highScore.scores[i].rank.ToString();
            row.nickName.text = scoreUser != null ? scoreUser.userName: "Player";
            row.time.text = UtilityFunctions.FormatedToTime(highScore.scores[i].value);
           

        }



    }


    public void MenuInActive()
    {
        isloading = false;
    }



    public void MenuActive()
    {

        // Old rows are hidden before the reload refills them.
        SetRowsActive(ref rows, false);

        if (currentBoard != -1)
        {
            LoadScores(currentBoard);
        }
        
    }

}
