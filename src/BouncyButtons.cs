/*
 * Loops a UI element's scale back and forth forever with DOTween, starting when the object starts.
 * Each tween's completion callback starts the next tween and flips the grow flag. SetUpdate(true)
 * keeps the pulse running while Time.timeScale is 0, for example on a paused screen.
 */
using UnityEngine;
using DG.Tweening;

public class BouncyButtons : MonoBehaviour
{
    public enum ButtonType { money = 1, rewindCoins = 2 };

    public ButtonType buttontype;

    /// <summary>
    /// Default pulse range of 1.1 to 0.9 is kept for rewindCoins; Start narrows it to 0.7 to 0.8
    /// for money.
    /// </summary>
    private float startSize = 1.1f;
    private float endSize = 0.9f;

    private bool grow = true;
    private float animGrowTime = 1.2f;
    // Use this for initialization
    void Start()
    {
        if (buttontype == ButtonType.money)
        {
            startSize = 0.7f;
            endSize = 0.8f;
        }
        SizeAnim();
    }


    void SizeAnim()
    {
        if (grow)
        {
            transform.DOScale(startSize, animGrowTime).SetUpdate(true).OnComplete(
                delegate ()
                {
                    // The next tween starts before grow flips, so it still sees the old value. The
                    // first completion repeats the grow to startSize, a 1.2 s hold; after that the
                    // tweens alternate between endSize and startSize.
                    SizeAnim();
                    grow = false;
                }
          );
        }
        else
        {
            transform.DOScale(endSize, animGrowTime).SetUpdate(true).OnComplete(
            delegate ()
            {
                SizeAnim();
                grow = true;
            }
      );
        }
    }
}
