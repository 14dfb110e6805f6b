using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A slider on the same object that glides to each new value: the health bar and the car stats.
/// </summary>
public class SliderAnimUI : MonoBehaviour
{
    public float duration = 0.5f;

    private Tweener tweener;

    private Slider slider
    {
        get { return GetComponent<Slider>(); }
    }

    public void SetMaxValue(float value)
    {
        slider.maxValue = value;
    }

    public void SetValue(float value)
    {
        if (tweener != null)
        {
            tweener.Kill();
        }
        tweener = DOTween.To(x => slider.value = x, slider.value, value, duration);
    }
}
