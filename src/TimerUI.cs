using System;
using Chronos;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD clock: once started, counts the time left down by the global clock and calls onComplete at
/// zero. While that clock runs backwards (a rewind) the time counts back up, started or not.
/// </summary>
public class TimerUI : MonoBehaviour
{
    public float time;
    public float recordTime;
    public Action onComplete;

    private Text text;
    private GlobalClock clock;
    private bool running;

    void Awake()
    {
        text = GetComponent<Text>();
        clock = FindObjectOfType<GlobalClock>();
    }

    public void StartTimer()
    {
        running = true;
    }

    public void StopTimer()
    {
        running = false;
    }

    void Update()
    {
        float scale = clock != null ? clock.localTimeScale : 1f;
        if (running || scale < 0)
        {
            time -= Time.deltaTime * scale;
        }
        if (running && time <= 0)
        {
            time = 0;
            running = false;
            if (onComplete != null)
            {
                onComplete();
            }
        }
        text.text = FormatedTimeString(time);
    }

    /// <summary>
    /// Minutes, seconds and hundredths: 65.3 gives "01:05:30".
    /// </summary>
    public static string FormatedTimeString(float time)
    {
        int hundredths = Mathf.RoundToInt(time * 100);
        return string.Format("{0:00}:{1:00}:{2:00}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
    }
}
