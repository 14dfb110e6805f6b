/*
 * Keeps a gear slider, its gear images and the current car's input gear in step. Slider moves go
 * through onValueChanged, which rounds the value to a gear index, hides a tutorial arrow once its
 * gear is reached, shows the matching image and writes the gear to the car. Gear changes reported
 * by a car move the slider back. Start registers SetGearShift with GameManager, so each new car
 * gets this GearChanged hook.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Common;

public class GearShift : MonoBehaviour {

	public Slider slider;
	public Image[] gearImages;
    public Image[] tutorialArrow;
    private int currentArrow;
    private bool arrowIsActive = true;

    // Use this for initialization
    void Awake() {
        // Awake runs while arrowIsActive still holds its initial true, so the guard in
        // DisableArrows lets this call hide every arrow.
        DisableArrows();
    }

    void Start () {
		slider.onValueChanged.AddListener(onValueChanged);
		onValueChanged(slider.value);

		GameManager.instance.carChanged = SetGearShift;
	}

	private void SetGearShift(CarPlayer CarController)
	{
		if (CarController != null)
		{
			CarController.axisCarController.GearChanged = CarGearChanged;

		}
	}

	private void CarGearChanged(int value)
	{
		if(slider.value != value){
			slider.value = value;
		    onValueChanged(value);
		}
	}
	
	void onValueChanged(float value)
	{
		// For example, a slider value of 2.6 becomes gear 3, and the int argument then picks the
		// int overload below.
		int index = Mathf.RoundToInt (value);
		onValueChanged (index);
	}

	void onValueChanged(int value)
	{
        if(arrowIsActive && currentArrow == value)
        {
            tutorialArrow[currentArrow].gameObject.SetActive(false);
            arrowIsActive = false;
        }

		SetGearImages (value);
		SetGear(value);
	}

	public void SetGearImages(int value)
	{
		ShowImages (value, gearImages);
	}

    public void SetArrowActive(int value)
    {
        // No arrow is shown for the gear that is already selected.
        if(slider.value == value)
        {
            return;
        }
        
        currentArrow = value;
        ShowImages(value, tutorialArrow);
        arrowIsActive = true;
    }

    public void DisableArrows()
    {
        if(!arrowIsActive)
        {
            return;
        }
        
        arrowIsActive = false;
        for(int i = 0; i < tutorialArrow.Length; i++)
        {
            tutorialArrow[i].gameObject.SetActive(false);
        }
    }

    public void ShowImages(int value, Image[] image)
    {
        for(int i = 0; i < image.Length;i++)
        {
            if(image[i] == null)
            {
                continue;
            }
            if(i == value)
            {
                image[i].gameObject.SetActive(true);
            }
            else
            {
                image[i].gameObject.SetActive(false);
            }
        }
    }

	void SetGear(int value)
	{
		if (GameManager.instance == null)
		{
			return;
		}

		if (GameManager.instance.currentCar == null)
		{
			return;
		}
		AxisCarController carController = GameManager.instance.currentCar.axisCarController;
		if (carController != null)
		{
            // Only a real change of gear counts toward the SwitchGear achievement.
            if(carController.inputGear != value)
            {
                carController.inputGear = value;
                Singleton<AchievementsManager>.Instance.ProgressAchievement(AchievementsManager.AchievementsType.SwitchGear, 1);
            }
			
		}
	}
}
