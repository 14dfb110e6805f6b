/*
 * Decides whether a car is parked in a spot. Each ParkHitBox flags whether a car or trailer
 * collider overlaps it, and the flag clears on exit or when the box is disabled. On every physics
 * step while a car stays in its trigger, ParkSpot checks that the car faces the spot's forward
 * direction and that every hit box is flagged. The result colors the spot's materials and drives
 * the HUD park timer, which only counts while the car is in gear 0. When a car leaves, the spot
 * returns to the not-parked state.
 */
using UnityEngine;
using UnityEngine.UI;


public class ParkHitBox : MonoBehaviour
{
    public bool isTriggerd { get; set; }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Car" || other.tag == "Trailer")
        {
            isTriggerd = true;
        }

    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Car" || other.tag == "Trailer")
        {
            isTriggerd = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Car" || other.tag == "Trailer")
        {
            isTriggerd = false;
        }
    }

    /// <summary>
    /// Resets the flag, so a box deactivated while something overlaps it starts false when it is
    /// enabled again.
    /// </summary>
    private void OnDisable()
    {
        isTriggerd = false;
    }
}


public class ParkSpot : MonoBehaviour 
{
    public ParkHitBox[] ParkHitBox;
    public MeshRenderer[] meshRenderer;

    public GameObject ParkingText;

    public Color goodParkedColor = Color.green;
    public Color badParkedColor = Color.yellow;
    public Color notParkedColor = Color.red;

    private ParkTimer timer;

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Car" )
        {
            GameHud.instance.ToggleCameraHelp(true);
            GameHud.instance.SetSpotfinder(false);
            // A positive dot product means the car's forward lies within 90 degrees of the spot's
            // forward, so a car turned 60 degrees still passes. A car facing backwards goes to
            // BadParked with wrongDirection set.
            if (Vector3.Dot(other.transform.rotation * Vector3.forward, this.transform.rotation * Vector3.forward) > 0)
            {
                // The first box without a car marks bad parking and returns, so GoodParked needs
                // every box covered.
                foreach (var item in ParkHitBox)
                {
                    if (!item.isTriggerd)
                    {
                        BadParked(other, false);                     
                        return;
                    }
                }
                GoodParked(other);
            }
            else
            {
                BadParked(other, true);
            }
        }

        // Trailers skip the direction test and the spot-finder toggle, so only box coverage counts
        // for them.
        if (other.tag == "Trailer")
        {
            GameHud.instance.ToggleCameraHelp(true);
            foreach (var item in ParkHitBox)
            {
                if (!item.isTriggerd)
                {
                    BadParked(other, false);                    
                    return;
                }
            }
            GoodParked(other);
        }
    }


    void Awake()
    {
        NotParked();
        // Spots start hidden, and Mission enables them one at a time.
        gameObject.SetActive(false);
    }

    private void Start()
    {
        // Start runs the first time the spot is enabled, so the timer is fetched at that point.
        timer = GameHud.instance.parkTimer;
    }

    private void OnEnable()
    {
        SetParkSpotColor(notParkedColor);
        SetParkSpotSilouette(notParkedColor, 1);
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Car" )
        {
            GameHud.instance.SetSpotfinder(true);
            GameHud.instance.ToggleCameraHelp(false);
            NotParked();
        }
    }

    /// <summary>
    /// Draws the forward arrow and a 2×1×4 box raised half a unit, so the box's base sits at the
    /// spot's origin.
    /// </summary>
    protected virtual void OnDrawGizmos()
    {
        DebugExtension.DrawArrow(transform.position, transform.rotation * Vector3.forward,Color.green);
        Matrix4x4 cubeTransform = Matrix4x4.TRS(transform.position + new Vector3(0f,0.5f,0f), transform.rotation, Vector3.one);
        DebugExtension.DebugLocalCube(cubeTransform, new Vector3(2f, 1f, 4f),Color.green);
    }

    public void SetParkSpotColor(Color color)
    {
        if (meshRenderer != null)
        {

            foreach (var mesh in meshRenderer)
            {
                // sharedMaterial changes the material asset itself, so every renderer that uses it
                // changes color together.
                mesh.sharedMaterial.SetColor("_Color", color);
                mesh.sharedMaterial.SetColor("_Color2", color);
                mesh.sharedMaterial.SetColor("_Color3", color);
            }
        }
    }

    public void SetParkSpotSilouette(Color silouette, float aplha)
    {
        if (meshRenderer != null)
        {
            foreach (var mesh in meshRenderer)
            {
                // Overwrites _Color3 with the color scaled by aplha. OnEnable passes 1, so the
                // silhouette matches the fill.
                mesh.sharedMaterial.SetColor("_Color3", silouette * aplha);
            }
        }
    }

    protected virtual void GoodParked(Collider other)    //hit all boxes and right angle
    {
        SetParkSpotColor(goodParkedColor);
        ParkingText.SetActive(false);
        AxisCarController car = GameManager.instance.currentCar.axisCarController;
        // In gear 0 the countdown starts, and StartTimer ignores calls while it is counting, so
        // calling it every step does not restart it. In any other gear the timer is hidden, which
        // stops it through its OnDisable, and the HUD prompts a shift.
        if (car.inputGear == 0)
        {
            if (timer != null)
            {
                timer.gameObject.SetActive(true);
                timer.StartTimer();
            }
        }
        else
        {
            if (timer != null)
            {
                timer.gameObject.SetActive(false);
            }
            GameHud.instance.SetGearShiftArrow(0);
            GameHud.instance.ToggleCameraHelp(true);
        }
    }

    protected virtual void BadParked(Collider other, bool wrongDirection)   //missed a box
    {
        if (timer != null)
        {
            // Facing the wrong way shows the wrong-parking sprite and stops the count. A missed
            // box hides the timer instead.
            if (wrongDirection)
            {
                timer.gameObject.SetActive(true);
                timer.WrongParking();
            }
            else
            {
                timer.gameObject.SetActive(false);
            }
        }
        GameHud.instance.DisableGearShiftArrow();
        SetParkSpotColor(badParkedColor);
        ParkingText.SetActive(false);
    }

    protected virtual void NotParked()  //not detected car in box
    {
        SetParkSpotColor(notParkedColor);
        ParkingText.SetActive(true);
        if (timer != null)
        {
            timer.gameObject.SetActive(false);
        }
    }

}
