/*
 * Counts starts in PlayerPrefs under rateMe. With maxCount 4, the fifth start shows a rating
 * prompt and resets the count to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Menus;

public class RateMe : MonoBehaviour {

    public int maxCount = 4;


    void Start()
    {
        int count = PlayerPrefs.GetInt("rateMe", 0);

        count++;

        if(count > maxCount)
        {
            count = 0;
            MenuManager.instance.MessageBox("Do you like to rate this game?", MessageType.RateMe, null, null);
        }

        PlayerPrefs.SetInt("rateMe", count);
    }
	
}
