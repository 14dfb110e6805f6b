/*
 * Splits one typed line into a command word and its arguments, checks the word count against
 * Words, and hands the words to Act. Act either drives Player directly or first resolves a target
 * with Find. Find walks names down from the roots Player lists, and matches a name with or without
 * a trailing (Clone). The show command prints state instead of acting: one Show overload lists
 * what is visible in the scene, the other dumps one object's public members through Format.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.Menus;

/// <summary>
/// Turns typed commands into frames, pointer events, keys and physics contacts. Every command but wait
/// and show runs one frame after it acts.
/// </summary>
public static class Commands
{
    public const string Help = "commands: wait SECONDS | click PATH | down PATH | up PATH | drag PATH DX DY | slide PATH VALUE | key KEYCODE"
        + " | enter PATH OTHER... | exit PATH OTHER... | hit PATH OTHER SPEED | place PATH X Y Z YAW | show [PATH] | quit";

    public static void Run(string line)
    {
        // Runs of spaces give no empty words, so "click  Main/Easy" is two words; a blank line
        // returns here.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // Only commands listed in Words get past this check; any other word, quit included, is
        // answered with the help text.
        if (!Words.TryGetValue(words[0], out int least)) Console.WriteLine("unknown command: " + words[0] + " (" + Help + ")");
        else if (words.Length < least) Console.WriteLine("too few words: " + line + " (" + Help + ")");
        else
        {
            try
            {
                // If Act throws, the frame step is skipped as well.
                if (Act(words)) Player.Step();
            }
            catch (FormatException)
            {
                // Raised by Number, through float.Parse with the invariant culture, when an
                // argument such as "abc" is not a number.
                Console.WriteLine("not a number in: " + line);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>Each command with the number of words it takes at least.</summary>
    static readonly Dictionary<string, int> Words = new Dictionary<string, int>
    {
        ["wait"] = 2, ["show"] = 1, ["key"] = 2, ["place"] = 6, ["click"] = 2, ["down"] = 2, ["up"] = 2,
        ["drag"] = 4, ["slide"] = 3, ["enter"] = 3, ["exit"] = 3, ["hit"] = 4
    };

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>Does what the command says; true when a frame should follow.</summary>
    static bool Act(string[] w)
    {
        switch (w[0])
        {
            case "wait":
                // Steps round(seconds / frameTime) frames. Math.Round rounds halves to even, and
                // zero or negative seconds step nothing.
                for (int i = (int)Math.Round(Number(w[1]) / Player.frameTime); i > 0; i--) Player.Step();
                return false;
            case "show":
                if (w.Length == 1) Show();
                else if (Find(w[1], false) is GameObject o) Show(o, w[1]);
                return false;
            case "key":
                // Names match ignoring case, so "key escape" finds KeyCode.Escape. An unknown name
                // still returns true, so a frame runs.
                if (Enum.TryParse(w[1], true, out KeyCode key)) Player.Press(key);
                else Console.WriteLine("no key " + w[1]);
                return true;
            case "place":
                // Calls Find with active false, so an inactive object can be moved. Only the yaw
                // turns it; pitch and roll are set to zero.
                if (!(Find(w[1], false) is GameObject placed)) return false;
                placed.transform.position = new Vector3(Number(w[2]), Number(w[3]), Number(w[4]));
                placed.transform.rotation = Quaternion.Euler(0, Number(w[5]), 0);
                return true;
        }
        // The remaining commands need an active target. A missing or inactive one prints a
        // message, and no frame follows.
        GameObject target = Find(w[1], true);
        if (target == null) return false;
        switch (w[0])
        {
            case "click": Player.Click(target); break;
            case "down": Player.Down(target); break;
            case "up": Player.Up(target); break;
            case "drag": Player.Drag(target, new Vector2(Number(w[2]), Number(w[3]))); break;
            case "slide":
                if (target.GetComponent<Slider>() is Slider slider) slider.value = Number(w[2]);
                else Console.WriteLine(w[1] + " has no slider");
                break;
            default:
                Collider a = ColliderOf(target, w[1]);
                // hit takes a single other object, with the speed in the fourth word; enter and
                // exit take every word after the path.
                foreach (string other in w[0] == "hit" ? new[] { w[2] } : w.Skip(2))
                {
                    Collider b = Find(other, true) is GameObject o ? ColliderOf(o, other) : null;
                    // If either side has no collider, that pair is skipped after its message. The
                    // command still returns true, so a frame runs.
                    if (a == null || b == null) continue;
                    if (w[0] == "enter") Player.Enter(a, b);
                    else if (w[0] == "exit") Player.Exit(a, b);
                    else Player.Hit(a, b, Number(w[3]));
                }
                break;
        }
        return true;
    }

    static Collider ColliderOf(GameObject o, string path)
    {
        Collider c = o.GetComponent<Collider>();
        if (c == null) Console.WriteLine(path + " has no collider");
        return c;
    }

    /// <summary>
    /// Unity names copies made with Instantiate with "(Clone)" on the end, and this match lets a
    /// path reach them.
    /// </summary>
    static bool Named(GameObject o, string name) => o.name == name || o.name == name + "(Clone)";

    /// <summary>The object at a path of names from a root, "(Clone)" left out where it ends a name.</summary>
    public static GameObject Find(string path, bool active)
    {
        string[] names = path.Split('/');
        // Roots are tried in order. For "Easy/Level1", the first root named Easy or Easy(Clone)
        // that has a child Level1 wins.
        foreach (GameObject root in Player.Roots.Where(r => Named(r, names[0])))
        {
            Transform t = root.transform;
            foreach (string name in names.Skip(1))
            {
                t = Enumerable.Range(0, t.childCount).Select(t.GetChild).FirstOrDefault(c => Named(c.gameObject, name));
                if (t == null) break;
            }
            if (t == null) continue;
            if (active && !t.gameObject.activeInHierarchy) Console.WriteLine(path + " is not active");
            else return t.gameObject;
            // A path that resolves to an inactive object ends the search with null, even if a
            // later root would also match.
            return null;
        }
        Console.WriteLine("no object " + path);
        return null;
    }

    /// <summary>
    /// Builds the full path from the root, such as HUD/Left/Gas, in the form Find accepts.
    /// </summary>
    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    /// <summary>The scene, the open menus and what is shown of every active object.</summary>
    static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        if (MenuManager.instance != null)
            Console.WriteLine("menus: " + string.Join(", ", MenuManager.instance.menus.Where(m => m.menu.activeSelf).Select(m => m.menu.name)));
        // GetComponentsInChildren without includeInactive leaves out inactive objects and
        // everything under them.
        foreach (GameObject root in Player.Roots)
            foreach (Component c in root.GetComponentsInChildren<Component>())
                if (Seen(c) is string seen) Console.WriteLine(PathOf(c.transform) + ": " + seen);
    }

    /// <summary>What the player sees of a text, an image, a slider or a locked button.</summary>
    static string Seen(Component c) => c switch
    {
        Text t => t.text,
        Image i => "[image" + (i.sprite != null ? " " + i.sprite.name : "") + "]",
        Slider s => "[slider " + s.value.ToString("0.##", CultureInfo.InvariantCulture) + "]",
        Button b when !b.interactable => "[locked]",
        _ => null
    };

    static void Show(GameObject o, string path)
    {
        // Position and rotation are in world space; scale is local.
        Console.WriteLine(path + ": active " + o.activeInHierarchy + ", position " + o.transform.position + ", rotation " + o.transform.eulerAngles + ", scale " + o.transform.localScale);
        foreach (Component c in o.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            var members = c.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public)
                .Where(m => (m is FieldInfo || (m is PropertyInfo p && p.GetIndexParameters().Length == 0)) && !Engine.Contains(m.DeclaringType));
            Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", members.Select(m => m.Name + " = " + Format(m is FieldInfo f ? f.GetValue(c) : ((PropertyInfo)m).GetValue(c)))));
        }
    }

    static readonly Type[] Engine = { typeof(object), typeof(UnityEngine.Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

    static string Format(object value, int depth = 0)
    {
        switch (value)
        {
            case null: return "null";
            case UnityEngine.Object o: return o ? o.name : "null";
            case string s: return "\"" + s + "\"";
            // Strings are matched before IEnumerable, so they print in quotes rather than as a
            // list of characters. Lists recurse with no depth limit.
            case IEnumerable items: return "[" + string.Join(", ", items.Cast<object>().Select(i => Format(i, depth + 1))) + "]";
        }
        Type t = value.GetType();
        // Value types, enums and classes without [Serializable] print through Convert.ToString. A
        // serializable class is expanded into its public fields until depth passes 3.
        if (t.IsPrimitive || t.IsEnum || t.IsValueType || !t.IsDefined(typeof(SerializableAttribute), false) || depth > 3) return Convert.ToString(value, CultureInfo.InvariantCulture);
        return "{" + string.Join(", ", t.GetFields().Select(f => f.Name + " = " + Format(f.GetValue(value), depth + 1))) + "}";
    }
}
