/*
 * A pulsing reward coin that bounces in scale while enabled; a click asks in a yes/no box whether
 * to watch a video ad. When the ad calls back AddPoint, the coin flies into target while
 * shrinking. It then returns to its original parent and position, hides itself and adds a free
 * coin to GameData. The clicked flag blocks a second reward and also ends the bounce loop.
 * OnDisable clears the flag and restores scale 1, so the coin works again when re-enabled.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using WelbeVel.Common;
using WelbeVel.Menus;

public class FreeCoinButton : MonoBehaviour, IPointerClickHandler
{
    public GameObject target;
    public AudioClip clip;

    private Vector3 endPos;
    private Vector3 startPos;
    private bool grow;
    private bool clicked;
    private Transform parent;
    private Vector3 size;
    private float animMoveTime = 2f;
    private float animGrowTime = 1f;

    void Start()
    {
        startPos = transform.localPosition;

        size = new Vector3(1, 1, 1);
        // Kept so the coin can be moved back under its original parent after flying into target.
        parent = transform.parent.transform;
    }

    void OnEnable()
    {
        BounceAnim();
        clicked = false;
    }

    void OnDisable()
    {
        clicked = false;
        transform.localScale = size;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        MenuManager.instance.MessageBox("Wacht video ad to earn this rewind ", MessageType.YESNO, () =>
        {
            Singleton<VideoAdHandler>.Instance.ShowAdvertisement(AddPoint);
        }, null);
    }

    void AddPoint()
    {
        if (!clicked)
        {
            if (target != null)
            {
                transform.SetParent(target.transform);
            }
            // The world position is read after reparenting, which keeps the world position by
            // default. Restoring it later therefore puts the coin back where it was on screen.
            startPos = transform.position;

            clicked = true;
            MoveToAnimation();
            if (clip != null)
            {
                Singleton<AudioManager>.Instance.PlayOneShot(clip, 1, AudioManager.AudioType.FX);
            }
        }
    }
    void BounceAnim()
    {
        // Once clicked is set, neither branch starts a new tween, so the bounce stops after the
        // current one.
        if (grow && !clicked)
        {
            transform.DOScale(0.6f, animGrowTime).SetEase(Ease.InFlash).SetUpdate(true).OnComplete(
                delegate ()
                {
                    BounceAnim();
                    grow = false;
                }
          );
        }
        else if (!clicked)
        {
            transform.DOScale(1.1f, animGrowTime).SetEase(Ease.OutFlash).SetUpdate(true).OnComplete(
            delegate ()
            {
                BounceAnim();
                grow = true;
            }
      );
        }
    }

    public void MoveToAnimation()
    {
        if (target != null)
        {
            // Moving to local zero under target puts the coin on target's position. The shrink to
            // 0.1 starts with the move and takes the same 2 seconds.
            transform.DOLocalMove(Vector3.zero, animMoveTime, false).SetUpdate(true).OnStart(
                delegate ()
                {
                    transform.DOScale(0.1f, animMoveTime).SetUpdate(true);
                }
            ).OnComplete(
                delegate ()
                {
                    transform.SetParent(parent);
                    transform.position = startPos;
                    gameObject.SetActive(false);
                    Singleton<GameData>.Instance.AddFreeCoin();
                }
            );
        }
        else
        {
            gameObject.SetActive(false);
            Singleton<GameData>.Instance.AddFreeCoin();
        }
    }
}
