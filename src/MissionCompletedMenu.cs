/*
 * Win screen. When opened, it records a win achievement, fills the objective list and hooks
 * CountAnim to the star counter's completion. SetStars starts the star count after one second.
 * CountAnim then counts the reward up from 0 with a one-second tween that updates the text and
 * plays a click roughly every 0.1 seconds.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.Common;
using UnityEngine.UI;
using DG.Tweening;
using WelbeVel.Menus;

public class MissionCompletedMenu : MonoBehaviour, IMenuActive {
	public Objectives objectives;
	public Text currentTime;
	public Text yourBestTime;
	public Text WorldRecordTime;
	public Text reward;

	public CountDownUI stars;

    private Tweener tweener;

    public AudioClip audioClip;

    float total;
    int fromAmount;
    string money;
    /// <summary>
    /// Starts at 1, so the first tween update plays the sound at once.
    /// </summary>
    float soundDelay = 1.0f;


    public void MenuActive()
    {
        
        Singleton<AchievementsManager>.Instance.ProgressAchievement(AchievementsManager.AchievementsType.Win, 1);
        objectives.SetObjectives();
        // Removed first, so CountAnim stays added once however often the menu opens.
        stars.OnComplete -= CountAnim;
        stars.OnComplete += CountAnim;

    }

   

    public  void SetStars(int value)
    {
        // With zero stars, or no counter, the count is not started.
        if (stars == null || value == 0)
        {
            return;
        }
        stars.stopAt = value;
		// The true argument makes the one-second delay ignore timeScale.
		DOVirtual.DelayedCall (1f, stars.StartCountDown, true);
    }


    public void CountAnim()
    {
        fromAmount = 0;
        PlayMoneyEffect(fromAmount, GameManager.instance.currentMissions.reward);
    }

    public void CountAdAnim(int amount)
    {
        // Counts from fromAmount, which CountAnim sets to 0, so an ad bonus counts from 0 to
        // amount.
        PlayMoneyEffect(fromAmount, amount);
    }

    private void PlayMoneyEffect(int from, int amount)
    {
        // Killing the previous tween stops two counts from writing the text at the same time.
        if (tweener != null)
        {
            tweener.Kill();
        }

        
        // SetUpdate(true) runs on unscaled time, matching the unscaledDeltaTime used for the sound
        // timer.
        tweener = DOTween.To(x =>
        {total = x;}, from, amount, 1f).SetUpdate(true).OnUpdate(() =>
                   {
                       money = UtilityFunctions.ConvertToMoney((int)total);
                       if (reward != null)
                       {
                           reward.text = money; 
                       }
                       soundDelay += Time.unscaledDeltaTime;
                       if (soundDelay > 0.1f)
                       {
                           Singleton<AudioManager>.Instance.PlayOneShot(audioClip, 1, AudioManager.AudioType.FX);
                           soundDelay = 0;
                       }
                   });
    }
}
