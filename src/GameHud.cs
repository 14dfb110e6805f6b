/*
 * Holds references to the in-game HUD and updates it for the level's car and for game data. The
 * first instance becomes the static instance that other scripts use. Start loads a top banner ad
 * unless ads were removed, and subscribes to GameData changes. ResetUI then binds the health bar,
 * park timer and control layout to the current car. OnDestroy removes the banner.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Game Objectives and HUD Stuff
/// </summary>
public class GameHud : MonoBehaviour
{
    public static GameHud instance;

    public SliderAnimUI health;
    public GameObject leftControls;
    public GameObject rightControls;
    public CountDownUI countDown;
    public Button pause;
    public TimerUI timerUI;
    public Text ObjectiveCounter;
    public GearShift[] gearShifts;
    public ParkTimer parkTimer;
    public SpotFinder findSpot;
    public Text rewinds;
    public GameObject[] cameraArrow;
    /// <summary>
    /// One entry per control layout; CameraButton tells each one to show the next mode's button.
    /// </summary>
    public CamControllerUI[] camController;

    [NonSerialized]
    public CarPlayer currentCar;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        if (!WelbeVel.Common.Singleton<GameData>.Instance.noAds)
        {
            AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.Banner, AdmobAd.AdLayout.Top);
        }

        SetSpotfinder(true);
        // Plain assignment replaces any handler set on GameData before.
        WelbeVel.Common.Singleton<GameData>.Instance.gameDataChanged = GameDataChanged;
    }


    public void GameDataChanged()
    {
        rewinds.text = WelbeVel.Common.Singleton<GameData>.Instance.totalCoins.ToString();
    }

    public void ResetUI()
    {
        // GameManager.instance is read here without a check, so ResetUI must run after the car
        // exists.
        currentCar = GameManager.instance.currentCar.GetComponent<CarPlayer>();
        // SetHealth becomes the car's health callback, replacing any earlier one.
        currentCar.healthChanged = SetHealth;
        health.SetMaxValue(currentCar.maxHealth);

        health.gameObject.SetActive(true);
        pause.gameObject.SetActive(true);
        countDown.gameObject.SetActive(true);
        timerUI.gameObject.SetActive(true);
        // The park timer starts hidden; when it completes, play moves to the next objective.
        parkTimer.gameObject.SetActive(false);

        if (GameManager.instance != null)
        {
            parkTimer.onComplete = GameManager.instance.NextObjective;
        }

        SwitchControls(WelbeVel.Common.Singleton<GameData>.Instance.invertControls);
        GameDataChanged();
    }

    public void ObjectiveProgress(int cur, int total)
    {
        // Example: cur 2 and total 5 shows "2 / 5" and grows the label to scale 2 over 0.6
        // seconds.
        ObjectiveCounter.text = cur + " / " + total;
        ObjectiveCounter.transform.DOScale(2, 0.6f).SetEase(Ease.InOutFlash);
    }

    public void SetSpotTarget(Transform target)
    {
        findSpot.worldObject = target;
        ObjectiveCounter.transform.DOScale(3, 1).SetEase(Ease.InOutFlash);
    }

    public void SetHealth(float value)
    {
        if (health != null)
        {
            health.SetValue(value);
        }
    }

    public void SwitchControls(int value)
    {
        // 0 shows the left layout and 1 the right; any other value leaves both as they are.
        switch (value)
        {
            case 0: // left controls
                leftControls.SetActive(true);
                rightControls.SetActive(false);
                break;
            case 1: // right controls
                leftControls.SetActive(false);
                rightControls.SetActive(true);
                break;
            default:
                break;
        }
    }

    public void SetSpotfinder(bool value)
    {
        findSpot.gameObject.SetActive(value);
    }

    //set auto gear shift arrow index  
    public void SetGearShiftArrow(int value)
    {
        foreach (GearShift item in gearShifts)
        {
            item.SetArrowActive(value);
        }
    }

    public void DisableGearShiftArrow()
    {
        foreach (GearShift item in gearShifts)
        {
            item.DisableArrows();
        }
    }

    void OnDestroy()
    {
        AdmobAd.Instance().DestroyBannerAd();
    }

    public void ToggleCameraHelp(bool isOn)
    {
        foreach (GameObject item in cameraArrow)
        {
            if (isOn)
            {
                item.SetActive(true);
            }
            else
            {
                item.SetActive(false);
            }
        }
    }
}
