/*
 * Leaderboard list row with rank, name and time texts; SetColor tints those three texts together.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Menus;

public class LeaderboardRow : RowMenuItem
{
    public Text positionText;
    public Text nickName;
    public RawImage profileImage;
    public Text time;

    public void SetColor(Color color)
    {
        positionText.color = color;
        nickName.color = color;
        time.color = color;
    }
}
