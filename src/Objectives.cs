/*
 * Fills the objective rows for the current mission's park spots. Row i shows spot i's time and
 * star when that spot was activated, and dashes otherwise. Rows past the number of spots have
 * their parent hidden. Nothing changes when there is no GameManager or no current mission.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Common;

public class Objectives : MonoBehaviour {


    [System.Serializable]
    public class Objective
    {
        public GameObject parent;
        public Image star;
        public Text text;
    }

    public Objective[] objectives;
	
	public void SetObjectives()
	{
		if (GameManager.instance == null)
		{
			return;
		}

		if (GameManager.instance.currentMissions == null)
		{
			return;
		}

		Mission.ParkSpotInfo[] spotInformation = GameManager.instance.currentMissions.parkSpotsInfo;

        for(int i = 0; i < objectives.Length; i++)
        {
            Objective objective = objectives[i];

            // With 3 spots and 5 rows, rows 0 to 2 are filled and rows 3 and 4 are hidden.
            if(i < spotInformation.Length)
            {
                if(objective.parent != null)
                {
                    objective.parent.SetActive(true);
                }
                Mission.ParkSpotInfo spotInfo = spotInformation[i];

                if (spotInfo.activated)
                {
                    // Spot labels are zero-based, so the first one reads "ParkSpot 0".
                    objective.text.text = "ParkSpot " + i + ": " + TimerUI.FormatedTimeString(spotInfo.time);
                }
                else
                {
                    objective.text.text = "ParkSpot " + i + ": " + "--:--:--";
                }

                objective.star.gameObject.SetActive(spotInfo.activated);
            }
            else if(objective.parent != null)
            {
                objective.parent.SetActive(false);
            }
            
        }

    }
}
