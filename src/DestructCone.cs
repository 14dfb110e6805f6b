/*
 * Adds a warning icon to a knockable cone. When a car enters the cone's trigger, the icon rises
 * from below the cone with a bounce and then pulses between two sizes. When the car leaves, the
 * icon drops back and resets. A hit from a Car_Coll collider kills the icon's tweens and hides it
 * before the base class marks the cone destroyed, and from then on the destroyed flag blocks all
 * trigger handling. The start and end points are stored as world positions once, in Awake.
 */
using DG.Tweening;
using UnityEngine;

public class DestructCone : Destructible
{
    private Vector3 startScale = Vector3.zero;
    private float animMoveTime = 1f;
    private float animGrowTime = 0.35f; 
    private Tween tween;

    public Transform warningIcon;
    public Transform iconHolder;
    private Vector3 endScale;

    private Vector3 startPos;
    private Vector3 endPos;

    [HideInInspector]
    public bool isUp;

    [HideInInspector]
    public bool isBig;

    public override void Awake()
    {
        base.Awake();
        SetIcon();
    }

    public override void OnCollisionEnter(Collision coll)
    {
        // This must run before the base call, because the base sets destroyed and this check needs
        // it to still be false.
        if(coll.gameObject.tag == "Car_Coll" && !destroyed) // collison with car
        {
            warningIcon.DOKill();
            ResetIcon();
            iconHolder.gameObject.SetActive(false);
            warningIcon.gameObject.SetActive(false);
            warningIcon.DOKill();
        }
        base.OnCollisionEnter(coll);
    }

    public override void OnTriggerEnter(Collider coll)  // trigger with car
    {
        base.OnTriggerEnter(coll);
        if (coll.tag == "Car" && !destroyed)
        {
            MoveIcon();  
        }
    }

    public override void OnTriggerExit(Collider coll)
    {
        base.OnTriggerExit(coll);
        if (coll.tag == "Car" && !destroyed)
        {
            GoDown();
        }
    }

    private void ResetIcon()
    {
        if (warningIcon != null)
        {
            warningIcon.position = startPos;
            iconHolder.gameObject.SetActive(false);
            warningIcon.localScale = Vector3.zero;  
            warningIcon.DOKill();
            isBig = false;
            isUp = false;
        }
    }

    private void SetIcon()
    {
        if (warningIcon != null)
        {
            // Each local offset becomes a world point by placing the icon there and reading its
            // world position. DOMove later tweens between these world points.
            endPos = new Vector3(0f, 0.495f, 0f);
            warningIcon.transform.localPosition = endPos;
            endPos = warningIcon.transform.position;

            startPos = new Vector3(0f, -0.40499997f, 0f);
            warningIcon.transform.localPosition = startPos;
            startPos = warningIcon.transform.position;

            warningIcon.localScale = startScale;
            endScale = new Vector3(0.5f, 0.5f, 0.5f);
            iconHolder.gameObject.SetActive(false);
        }

    }

    private void GoDown()
    {
        // This toggles isUp rather than clearing it. ResetIcon sets it false when the drop
        // completes.
        isUp = !isUp;
        tween = warningIcon.transform.DOMove(startPos, animMoveTime).SetEase(Ease.OutBounce).OnComplete(ResetIcon)
            .OnStart(() =>
        {
            warningIcon.DOScale(0f, animMoveTime);
        });
    }

    private void MoveIcon()
    {
        if (warningIcon != null)
        {
            iconHolder.gameObject.SetActive(true); 
            // isUp is set in OnStart, so entering the trigger again during the rise or the pulse
            // starts no second rise.
            if (!isUp)  
            {
                tween = warningIcon.transform.DOMove(endPos, animMoveTime).SetEase(Ease.OutBounce)
                    .OnStart(()=> 
                    { 
                        isUp = true;
                        warningIcon.DOScale(0.2f, animMoveTime);
                    })
                    .OnUpdate(() => 
                    {
                        // The look target uses the icon's own height, so the holder turns only
                        // around the vertical axis.
                        iconHolder.LookAt(new Vector3(Camera.main.transform.position.x, warningIcon.transform.position.y, Camera.main.transform.position.z));
                    })
                    .OnComplete(Blink);
            }
        }
       
    }
    
    /// <summary>
    /// Alternates the scale between 0.2 and 0.5 every animGrowTime and chains itself through
    /// OnComplete while isUp holds. The first step after the rise goes to 0.2, the size the icon
    /// already has, so the pulse starts with a pause.
    /// </summary>
    private void Blink() 
    {
        if (isUp)
        {
            if (!isBig)
            {
                warningIcon.DOScale(0.2f, animGrowTime).OnComplete(Blink);
            }
            else
            {
                warningIcon.DOScale(0.5f, animGrowTime).OnComplete(Blink);
            }

            isBig = !isBig;
        }
    }
        
    
}
