/*
 * Keeps the player's persistent state in a singleton backed by PlayerPrefs: car choice, money,
 * coins, purchased cars and settings. Load runs in Awake and Save writes every field back, while
 * money and coins are also written the moment they change. Each change raises gameDataChanged so
 * listeners can refresh. A check repeated every 600 seconds tops coins up to 3 once a day, and
 * LastTimeFreeCoin with AddFreeCoin allows one extra coin per hour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WelbeVel.Common;
using ZenmerexGames.Serialize;

public class GameData : Singleton<GameData>
{
    [Header("GamePlay")]
    public CarPlayer[] cars;
    public int currentCarNumber;
    public string highScorePrefixEasy;
    public string highScorePrefixHard;

    [Header("Controls")]
    public int invertControls;
    public bool vibration;

    [Header("Account")]
    public int totalmoney;
    /// <summary>
    /// Listeners subscribe here. GameDataChanged invokes it only when it is non-null.
    /// </summary>
    public Action gameDataChanged;
    public bool noAds;
    private long freeCoinsDate;
    private long randomCoinDate;
    private int rateMeCount;
    public bool gameGotRated;

    [Header("Names")]
    public string mainMenuSceneName = "MainMenu";
    public string gameSceneName = "ParkingGame";

    private int _totalCoints = 5;
    
    public List<int> purchasedCars = new List<int>();

    public int totalCoins
    {
        get
        {
            return _totalCoints;
        }
        set
        {
            // The value is clamped at zero in memory. The setter also writes PlayerPrefs and
            // notifies listeners, so the assignment in Load notifies them too.
            _totalCoints = Mathf.Max(value, 0);
            PlayerPrefs.SetInt("totalCoints", value);
            GameDataChanged();
        }
    }

    public void SetCar(int value)
    {
        currentCarNumber = value;
        GameDataChanged();
    }

    public void AddMoney(int value)
    {
        totalmoney += value;
        totalmoney = Mathf.Max(totalmoney, 0);
        PlayerPrefs.SetInt("totalmoney", totalmoney);
        GameDataChanged();
    }

    public void GameDataChanged()
    {
        if (gameDataChanged != null)
        {
            gameDataChanged();
        }
    }

    protected override void Awake()
    {
        base.Awake();
        Load();
        // Runs once at once and then every 600 seconds while this object lives.
        InvokeRepeating("GetFreeCoints",0f,600f);
        // Runs after Load, so it uses the stored noAds flag.
        Singleton<LoadingScreen>.Instance.EnableAd = !noAds;
    }

    private void GetFreeCoints()
    {
        // Both sides count in 100-nanosecond units. On first launch the stored time is 0, which
        // lies far in the past, so the first call grants coins. For example, 2 coins becomes 3,
        // while 5 coins stays 5.
        if (freeCoinsDate + TimeSpan.FromDays(1).Ticks < DateTime.Now.ToFileTime())
        {
            freeCoinsDate = DateTime.Now.ToFileTime();
            PlayerPrefs.SetString("freeCoinsDate", freeCoinsDate.ToString());

            if (totalCoins < 3)
            {
                totalCoins = 3;
            }
        }
    }

    public bool LastTimeFreeCoin()
    {
        // Returns true only when more than an hour has passed since the last free coin and the
        // player holds fewer than 80 coins.
        if (randomCoinDate + TimeSpan.FromHours(1).Ticks < DateTime.Now.ToFileTime() && totalCoins < 80)
        {
            return true;
        }
        return false;
    }

    public void AddFreeCoin()
    {
        randomCoinDate = DateTime.Now.ToFileTime();
        PlayerPrefs.SetString("randomCoinDate", randomCoinDate.ToString());
        totalCoins++;
    }


    public void Load()
    {
        // A null result from deserializing falls back to an empty list.
        purchasedCars = SerializeToString.XmlDeserializeFromString<List<int>>(PlayerPrefs.GetString("PurchasedCars")) ?? new List<int>();
        currentCarNumber = PlayerPrefs.GetInt("currentCarNumber", 0);
        invertControls = PlayerPrefs.GetInt("invertControls",0);
        totalmoney = PlayerPrefs.GetInt("totalmoney",0);
        noAds = PlayerPrefs.GetInt("noAds",0) == 1;
        totalCoins = PlayerPrefs.GetInt("totalCoints", 5);        
        // TryParse leaves the field at 0 when the key is missing, which the date checks treat as
        // long ago.
        long.TryParse(PlayerPrefs.GetString("freeCoinsDate", string.Empty), out freeCoinsDate);
        long.TryParse(PlayerPrefs.GetString("randomCoinDate", string.Empty), out randomCoinDate);
        // Vibration defaults to true when it has never been saved.
        bool.TryParse(PlayerPrefs.GetString("vibration", true.ToString()), out vibration);
        gameGotRated = PlayerPrefs.GetInt("gameGotRated", 0) == 1;
        GameDataChanged();
    }

    public void Save()
    {
        PlayerPrefs.SetString("PurchasedCars", SerializeToString.XmlSerializeToString(purchasedCars));
        PlayerPrefs.SetInt("currentCarNumber", currentCarNumber);
        PlayerPrefs.SetInt("invertControls", invertControls);
        PlayerPrefs.SetInt("totalmoney", totalmoney);
        PlayerPrefs.SetInt("noAds", Convert.ToInt32(noAds));
        PlayerPrefs.SetInt("totalCoints", totalCoins);
        PlayerPrefs.SetString("vibration", vibration.ToString());
        PlayerPrefs.SetInt("gameGotRated", Convert.ToInt32(gameGotRated));
        GameDataChanged();
    }

}
