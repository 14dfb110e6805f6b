/*
 * Creates GameObjects and components from code and wires them into the hierarchy. Node makes and
 * parents an object, Add puts a component on it, and Label, ButtonNode, MenuButtonNode, GameButton
 * and MessageNode build on those two, so every caption sits in a child named Label. An object's
 * path is the chain of names from its root. Fill uses reflection to give a component a placeholder
 * for each public object reference still left empty, so callers set the references they care about
 * first and call Fill last.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Menus;

/// <summary>
/// Helpers that build scene objects in code, each named so that a typed command can reach it.
/// </summary>
static class Build
{
    public static GameObject Node(string name, Component parent = null, bool active = true)
    {
        var node = new GameObject(name);
        // With false, SetParent keeps the fresh local position, rotation and scale, so the child
        // starts at its parent's origin.
        if (parent != null) node.transform.SetParent(parent.transform, false);
        // An inactive node stays in the hierarchy, but Commands.Find with active true reports it
        // as not active instead of returning it.
        node.SetActive(active);
        return node;
    }

    public static T Add<T>(string name, Component parent = null, bool active = true) where T : Component =>
        Node(name, parent, active).AddComponent<T>();

    public static Text Label(string name, Component parent, string text)
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>A button with its caption in a child Label.</summary>
    public static Button ButtonNode(string name, Component parent, string caption = null)
    {
        Button button = Add<Button>(name, parent);
        // The caption defaults to the button's own name, so ButtonNode("Next", garage) makes
        // Next/Label showing "Next".
        Label("Label", button, caption ?? name);
        return button;
    }

    public static MenuButton MenuButtonNode(string name, Component parent, MenuButton.ButtonType type, int menu = 0, KeyCode hotkey = KeyCode.None)
    {
        MenuButton button = ButtonNode(name, parent).gameObject.AddComponent<MenuButton>();
        button.buttonType = type;
        button.menuIndex = menu;
        button.hotkey = hotkey;
        return button;
    }

    public static GameMenuButtons GameButton(string name, Component parent, GameMenuButtons.ButtonType type, KeyCode hotkey)
    {
        GameMenuButtons button = ButtonNode(name, parent).gameObject.AddComponent<GameMenuButtons>();
        button.buttonType = type;
        button.hotkey = hotkey;
        return button;
    }

    /// <summary>A message menu (hidden) whose buttons also close it, back to the menu before it.</summary>
    public static GameObject MessageNode(string name, MessageType type, string text, bool question)
    {
        MessageMenu message = Add<MessageMenu>(name, null, false);
        message.messageType = type;
        message.text = Label("Text", message, text);
        // A question gets Yes here and the No button below; anything else gets a single OK button.
        message.conformButton = MenuButtonNode(question ? "Yes" : "OK", message, MenuButton.ButtonType.CloseCurrentMenu).GetComponent<Button>();
        if (question) message.cancelButton = MenuButtonNode("No", message, MenuButton.ButtonType.CloseCurrentMenu).GetComponent<Button>();
        return message.gameObject;
    }

    /// <summary>
    /// Makes one child per name, in the given order. Repeated names give siblings that Find cannot
    /// tell apart, because it takes the first.
    /// </summary>
    public static T[] Many<T>(Component parent, params string[] names) where T : Component =>
        names.Select(n => Add<T>(n, parent)).ToArray();

    /// <summary>
    /// Makes a child named after each unset public reference of the component, with a component of the
    /// field's type; art and sound fields get blank placeholders.
    /// </summary>
    public static T Fill<T>(T component) where T : Component
    {
        foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type t = f.FieldType;
            // Skips fields marked NonSerialized, fields whose type is not a UnityEngine.Object,
            // and fields that are already set. The cast makes the comparison use Unity's own null
            // check.
            if (f.IsDefined(typeof(NonSerializedAttribute)) || !typeof(UnityEngine.Object).IsAssignableFrom(t) || (UnityEngine.Object)f.GetValue(component) != null)
                continue;
            UnityEngine.Object value;
            if (t == typeof(GameObject)) value = Node(f.Name, component);
            else if (typeof(Transform).IsAssignableFrom(t))
            {
                // A Transform type such as RectTransform has to be the object's own transform, so
                // the object is created with that type rather than having it added.
                value = new GameObject(f.Name, t).transform;
                ((Transform)value).SetParent(component.transform, false);
            }
            else if (typeof(Component).IsAssignableFrom(t)) value = Node(f.Name, component).AddComponent(t);
            else value = (UnityEngine.Object)Activator.CreateInstance(t);
            if (value is SliderAnimUI) ((Component)value).gameObject.AddComponent<Slider>();
            if (value is TimerUI) ((Component)value).gameObject.AddComponent<Text>();
            if (!(value is Component)) value.name = f.Name + " (blank)";
            f.SetValue(component, value);
        }
        return component;
    }
}
