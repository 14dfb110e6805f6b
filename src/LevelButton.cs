/*
 * Mission button on the selection grid that shows earned stars and dims its label when disabled.
 * Awake falls back to the Button on the same object if none was assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {
    public Button button;

    public Image[] stars;
    public Text text;
    public int level;
    public int mission;

    void Awake()
    {
        if (button == null)
        {
            button = GetComponent<Button>();
        }

    }

    public void SetStarsActive(int value)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            // Shows the first value stars. For example, value 2 with three images shows two and
            // hides the third.
            if (i < value)
            {
                stars[i].gameObject.SetActive(true);
            }
            else
            {
                stars[i].gameObject.SetActive(false);
            }
        }
    }

    public void SetButtonActive(bool value)
    {
        button.interactable = value;


        if (value)
        {
            text.color = new Color(text.color.r, text.color.g, text.color.b, 1.0f);
        }
        else
        {
            // A locked button shows its label at half opacity and no stars.
            text.color = new Color(text.color.r, text.color.g, text.color.b, 0.5f);
            SetStarsActive(0);
        }
    }
}
