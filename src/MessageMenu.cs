/*
 * Dialog with an optional title, message text and confirm and cancel buttons. The titel and
 * message properties read and write the Text fields; when a field is unassigned they ignore writes
 * and read as an empty string. Awake wires each button to invoke its UnityEvent. After either
 * button fires, both events are emptied, so callers must add handlers again each time the dialog
 * is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using WelbeVel;
using WelbeVel.Menus;


public class MessageMenu : MonoBehaviour
{
    public Text titelText;
    public Text text;

    public Button conformButton;
    public Button cancelButton;
    public WelbeVel.Menus.MessageType messageType;

    /// <summary>
    /// Hidden in the Inspector, so handlers are added from code.
    /// </summary>
    [HideInInspector]
    public UnityEvent onConformClick;
    [HideInInspector]
    public UnityEvent onCancelClick;

    public string titel
    {
        get
        {
            if (titelText == null)
            {
                return string.Empty;
            }

            return titelText.text;
        }
        set
        {
            if (titelText == null)
            {
                return;
            }
            titelText.text = value;
        }
    }

    public string message
    {
        get
        {
            if (text == null)
            {
                return string.Empty;
            }
            return text.text;
        }

        set
        {
            if (text == null)
            {
                return;
            }
            text.text = value;
        }
    }

    void Awake()
    {

        // An unassigned button gets no listener, so the dialog can work with one button or none.
        if (conformButton != null)
        {
            conformButton.onClick.AddListener(() =>
            {
                if (onConformClick != null)
                {

                    onConformClick.Invoke();
                    // Cleared after invoking, so reusing the dialog does not run old handlers
                    // again; the other button's handlers are cleared too.
                    onConformClick.RemoveAllListeners();
                    onCancelClick.RemoveAllListeners();
                }
            });

        }

        if (cancelButton != null)
        {
            cancelButton.onClick.AddListener(() =>
            {
                if (onCancelClick != null)
                {
                    onCancelClick.Invoke();
                    onCancelClick.RemoveAllListeners();
                    onConformClick.RemoveAllListeners();
                }
            });
        }
    }
}
