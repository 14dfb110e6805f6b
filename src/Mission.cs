/*
 * Runs a mission made of park spots that the player must reach in order. Awake hides the mission
 * and builds one info record per spot. SpawnPlayer replaces the current car with the selected car
 * at the spawn point, and StartMission shows the first spot. Each call to ActivateNextParkSpot
 * stores the elapsed time for the current spot, hides it and shows the next one, and returns true
 * once every spot is done.
 */
using System;
using UnityEngine;

public class Mission : MonoBehaviour {
    public int reward = 500;
    public float missionTime;
    public float recordTime;
    public SpawnPoint spawnPoint;
    public int startGearSiftArrow = 3;
    public ParkSpot[] parkSpot;

    public class ParkSpotInfo {
        public bool activated;
        public float time;
    }


    [NonSerialized]
    public ParkSpotInfo[] parkSpotsInfo;
    [NonSerialized]
    public int currentParkSpotIndex;
    /// <summary>
    /// Valid only while the index is below parkSpot.Length. After the last spot the index is one
    /// past the end.
    /// </summary>
    public ParkSpot currentParkSpot {
        get {
            return parkSpot[currentParkSpotIndex];
        }
    }

    public void Awake() {
        gameObject.SetActive(false);
        Array.Resize(ref parkSpotsInfo, parkSpot.Length);
        for (int i = 0; i < parkSpotsInfo.Length; i++) {
            parkSpotsInfo[i] = new ParkSpotInfo();
        }
    }

    private void Start() {
        GameHud.instance.ObjectiveProgress(currentParkSpotIndex,parkSpot.Length);
        GameHud.instance.SetSpotTarget(parkSpot [currentParkSpotIndex].transform);
    }

    public void SpawnPlayer()
    {
        //destory current player car and create new one
        if(GameManager.instance.currentCar != null)
        {
           Destroy(GameManager.instance.currentCar.gameObject);
        }

        GameManager.instance.currentCar = Instantiate(WelbeVel.Common.Singleton<GameData>.Instance.cars[WelbeVel.Common.Singleton<GameData>.Instance.currentCarNumber], spawnPoint.transform.position, spawnPoint.transform.rotation);
        GameManager.instance.currentCar.SetCamera(); 
    }
    
    public void StartMission()
    {
        parkSpot[0].gameObject.SetActive(true);
    }

    public bool ActivateNextParkSpot() {
        parkSpotsInfo[currentParkSpotIndex].activated = true;
        // Stores missionTime minus the HUD timer value. For example, 60 − 45 stores 15.
        parkSpotsInfo[currentParkSpotIndex].time = missionTime - GameHud.instance.timerUI.time;
        parkSpot[currentParkSpotIndex].gameObject.SetActive(false);
        currentParkSpotIndex++;
        GameHud.instance.ObjectiveProgress(currentParkSpotIndex, parkSpot.Length);
        // With 3 spots, the third call raises the index to 3 and returns true without enabling any
        // further spot.
        if (currentParkSpotIndex >= parkSpot.Length) {
            return true;
        }
        parkSpot [currentParkSpotIndex].gameObject.SetActive(true);
        GameHud.instance.SetSpotfinder(true);
        GameHud.instance.SetSpotTarget(parkSpot [currentParkSpotIndex].transform);
        return false;
    }


}
