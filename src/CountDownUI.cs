/*
 * Plays a sequence of UI images one at a time, each scaling in with a sound, and then raises
 * OnComplete. Each CountDown call reveals the entry at count and starts a scale tween. When that
 * tween completes it waits delay seconds and calls CountDown again, so the steps chain through
 * DOTween callbacks, with count and isActive carrying the progress between calls. StopCountDown
 * and OnDestroy kill the pending tweens stored on each entry, which breaks the chain.
 */
using UnityEngine;
using DG.Tweening;
using WelbeVel.Common;

/// <summary>
/// count downs form 3,2,1 and complete user sets UI active and inactive
/// </summary>
public class CountDownUI : MonoBehaviour
{
    [System.Serializable]
    public class ObjUI
    {
        public Transform imagesUI;
        public AudioClip audioClip;
        public bool disableOnComplete;

        /// <summary>
        /// Set in Awake from the image's scale in the scene. With startScale the image tweens from
        /// scale up to this value; otherwise it tweens from this value to scale.
        /// </summary>
        [System.NonSerialized]
        public Vector3 imagesScale;
        public float volume = 1f;
        public bool startScale = true;
        public Vector3 scale = Vector3.zero;

        /// <summary>
        /// Slot 0 holds the scale tween and slot 1 the delayed call to the next step, so both can
        /// be killed.
        /// </summary>
        [System.NonSerialized]
        public Tween[] tweens = new Tween[2];
    }

    public float speed = 1f;
    public float delay = 1f;
    public ObjUI[] objUI;
    public Ease ease;
    public System.Action OnComplete;
    /// <summary>
    /// Number of steps to show before completing; 0 or less means every entry is shown.
    /// </summary>
    public int stopAt;
    public bool ignoreTimescale;


    int count;
    bool isActive;

    void Awake()
    {
        for (int i = 0; i < objUI.Length; i++)
        {
            objUI[i].imagesScale = objUI[i].imagesUI.localScale;
            objUI[i].imagesUI.gameObject.SetActive(false);
        }
    }

    public void StartCountDown()
    {
        // Calls made while a countdown is running are ignored.
        if (!isActive)
        {
            CountDown();
        }
        isActive = true;
    }
    void CountDown()
    {
        //disable previous obj UI
        if (count - 1 >= 0)
        {
            // The previous entry stays visible unless its disableOnComplete is set.
            objUI[count - 1].imagesUI.gameObject.SetActive(!objUI[count - 1].disableOnComplete);
        };

        // Example: three entries with stopAt 0 show entries 0, 1 and 2, and the fourth call
        // completes. With stopAt 2, the third call completes after two entries. Resetting count
        // lets the countdown run again.
        if (count >= objUI.Length || (count >= stopAt && stopAt > 0)
            )
        {
            if (OnComplete != null)
            {
                OnComplete();
            }
            isActive = false;
            count = 0;
            return;
        }

        var curObj = objUI[count];//current UI

        curObj.imagesUI.gameObject.SetActive(true);//set current UI active

        Vector3 endScale;
        if (curObj.startScale)
        {
            endScale = curObj.imagesScale;
            curObj.imagesUI.localScale = curObj.scale;
        }
        else
        {
            endScale = curObj.scale; ;
            curObj.imagesUI.localScale = curObj.imagesScale;
        }

        curObj.tweens[0] = curObj.imagesUI.DOScale(endScale, speed).SetEase(ease).OnComplete(
            delegate ()
            {
                // The third argument makes this delay ignore Time.timeScale.
                curObj.tweens[1] = DOVirtual.DelayedCall(delay, CountDown, true);//delay is added
            }
            );
        // ignoreTimescale decides whether the scale tween keeps running while Time.timeScale is 0.
        curObj.tweens[0].SetUpdate(ignoreTimescale);


        count++;

        Singleton<AudioManager>.Instance.PlayOneShot(curObj.audioClip, curObj.volume, AudioManager.AudioType.FX);
    }



    public void StopCountDown()
    {
        foreach (ObjUI item in objUI)
        {
            item.imagesUI.gameObject.SetActive(false);

            foreach (Tween tween in item.tweens)
            {
                if (tween != null)
                {
                    tween.Kill();
                }
            }
        }
        isActive = false;
        count = 0;
    }
    void OnDestroy()
    {
        if (objUI == null)
        {
            return;
        }

        foreach (ObjUI item in objUI)
        {
            if (item.tweens == null)
            {
                continue;
            }

            foreach (Tween tween in item.tweens)
            {
                if (tween != null)
                {
                    tween.Kill();
                }
            }
        }
    }
}
