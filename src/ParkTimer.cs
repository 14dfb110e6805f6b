/*
 * Shows a sprite countdown for parking. StartTimer launches a coroutine that shows each sprite for
 * delay seconds and plays a tick after each one, and the last sprite marks success. On success it
 * records a ParkCar achievement step, fades and enlarges the image, deactivates itself and invokes
 * onComplete. StopTimer cancels the coroutine and tweens and resets the count and scale. It runs
 * from OnDisable and WrongParking, so hiding the timer aborts any countdown.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Common;

public class ParkTimer : MonoBehaviour
{

    public Action onComplete;
    public Sprite[] timeSprites;
    public Sprite wrongParking;
    public AudioClip tickSound;
    public AudioClip completeSound;

    public float delay = 1f;

    private Image image;
    private Vector3 oldScale;
    private int time;
    private Coroutine countDown;

    private Tween[] tweens = new Tween[2];

    public bool isCounting { get; private set; }


    

    private void Awake()
    {
        oldScale = transform.localScale;
        image = GetComponent<Image>();
    }

    public void StartTimer()
    {
        if (!isCounting)
        {
            countDown = StartCoroutine(CountDown());
            image.color = Color.white;
            isCounting = true;
        }
    }

    public void WrongParking()
    {
        if (wrongParking != null)
        {
            image.sprite = wrongParking;
        }
        image.color = Color.white;
        StopTimer();
    }

    public void StopTimer()
    {
        isCounting = false;
        time = 0;
        transform.localScale = oldScale;
        if (countDown != null)
        {
            StopCoroutine(countDown);
            countDown = null;
        }
        foreach (var tween in tweens)
        {
            if(tween != null)
                tween.Kill();
        }
    }

    private void OnDisable()
    {
        StopTimer();
    }

    IEnumerator CountDown()
    {
        // With 4 sprites, sprites 0 to 2 each show for delay seconds followed by a tick, and then
        // sprite 3 is the final image. At the default delay this takes about 3 seconds.
        while (time < timeSprites.Length-1)
        {
            image.sprite = timeSprites[time];
            yield return new WaitForSeconds(delay);
            Singleton<AudioManager>.Instance.PlayOneShot(tickSound);
            time++;
        }

        time = 0;
        image.sprite = timeSprites[timeSprites.Length - 1];
        Singleton<AchievementsManager>.Instance.ProgressAchievement(AchievementsManager.AchievementsType.ParkCar, 1);
        tweens[0] = image.DOFade(0f, 0.5f);
        tweens[1] = transform.DOScale(1.5f, 0.5f).OnComplete(() =>
        {
            // Deactivating triggers OnDisable, whose StopTimer restores the original scale once
            // the tweens have finished.
            gameObject.SetActive(false);
        });


        // Cleared here because the coroutine ends on its own, so a later StopTimer skips
        // StopCoroutine.
        isCounting = false;
        countDown = null;
        Singleton<AudioManager>.Instance.PlayOneShot(completeSound);

        if (onComplete != null)
        {
            onComplete();
        }
    }
}
