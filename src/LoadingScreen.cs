using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.Common;

/// <summary>
/// Covers a scene change: shows its screen with the load's progress on a slider, and an ad banner
/// while loading when EnableAd is on.
/// </summary>
public class LoadingScreen : Singleton<LoadingScreen>
{
    public GameObject screen;
    public Slider slider;

    public bool EnableAd { get; set; }

    public void Load(string sceneName)
    {
        StartCoroutine(LoadScene(sceneName));
    }

    private IEnumerator LoadScene(string sceneName)
    {
        screen.SetActive(true);
        if (EnableAd)
        {
            AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.Banner, AdmobAd.AdLayout.Top);
        }
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);
        while (!async.isDone)
        {
            slider.value = async.progress;
            yield return null;
        }
        if (EnableAd)
        {
            AdmobAd.Instance().DestroyBannerAd();
        }
        screen.SetActive(false);
    }
}
