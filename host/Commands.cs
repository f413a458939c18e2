// The host's commands: input through UICamera, time, and looks at the scene and the saved state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Each script line goes to Run; most input verbs end with Settle, so a line's effects have played
/// out before the next line is read.
/// </summary>
public class Commands
{
    /// <summary>
    /// The first word is the verb and the trimmed text after the first space is the rest. Blank
    /// lines and lines starting with # are skipped without echo. Every other line is echoed with
    /// "&gt; " first, so any output it prints follows its echo.
    /// </summary>
    public void Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return;
        }
        Console.WriteLine("> " + line);
        int space = line.IndexOf(' ');
        string verb = space < 0 ? line : line.Substring(0, space);
        // For example, "hold UI Root/Panel/PlayButton 2" gives verb "hold" and rest "UI
        // Root/Panel/PlayButton 2".
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        switch (verb)
        {
            case "click":
                // Settle below runs even when WithObject finds nothing and skips the click.
                WithObject(rest, go => UICamera.HostClick(go));
                Settle();
                break;
            case "tap":
                Tap(rest);
                break;
            case "hold":
                Hold(rest);
                break;
            case "drag":
                Drag(rest);
                break;
            case "type":
                Type(rest);
                break;
            case "key":
                Key(rest);
                break;
            case "wait":
                // The invariant culture makes "0.5" parse the same under any locale; that much
                // game time is run.
                EngineHost.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "show":
                Show(rest);
                break;
            case "scene":
                Console.WriteLine(Application.loadedLevelName);
                break;
            case "prefs":
                foreach (KeyValuePair<string, object> pref in EngineHost.PlayerPrefsValues())
                {
                    Console.WriteLine(pref.Key + " = " + pref.Value);
                }
                break;
            case "offline":
            case "online":
                // A frame is stepped right after the reachability flag changes.
                InternetReachabilityVerifier.SetOffline(verb == "offline");
                EngineHost.Step();
                break;
            case "pause":
            case "resume":
                EngineHost.Pause(verb == "pause");
                break;
            case "quit":
                EngineHost.Quit();
                break;
            default:
                Console.WriteLine("unknown command: " + verb);
                break;
        }
    }

    /// <summary>A few frames after an input, so that what it starts (a Parse call answers in the next frame) has happened.</summary>
    static void Settle()
    {
        // This is a tenth of a second of game time, not a frame count.
        EngineHost.Run(0.1f);
    }

    /// <summary>
    /// The live object at a full scene path such as "UI Root/Panel/PlayButton". Below the root, a
    /// name ending in #N takes the Nth child of that name (from 1), e.g. "Grid/Offer(Clone)#2".
    /// </summary>
    public static GameObject FindPath(string path)
    {
        // Spaces, then quotes, then slashes are trimmed, so "\"/UI Root/Panel/\"" becomes "UI
        // Root/Panel".
        path = path.Trim().Trim('"').Trim('/');
        int slash = path.IndexOf('/');
        string rootName = slash < 0 ? path : path.Substring(0, slash);
        GameObject found = null;
        // Several roots may share a name. The first match is kept, but any later match that is
        // active in the hierarchy replaces it, so the last active match wins, or else the first
        // match found.
        foreach (GameObject root in EngineHost.RootObjects())
        {
            if (root.name != rootName)
            {
                continue;
            }
            // With no slash, the root itself is the result.
            Transform t = slash < 0 ? root.transform : FindBelow(root.transform, path.Substring(slash + 1));
            if (t != null && (found == null || t.gameObject.activeInHierarchy))
            {
                found = t.gameObject;
            }
        }
        return found;
    }

    static Transform FindBelow(Transform t, string path)
    {
        foreach (string part in path.Split('/'))
        {
            int hash = part.LastIndexOf('#');
            int nth;
            // A part with no # or a non-numeric suffix is looked up literally by Transform.Find,
            // so "Offer#x" must be a child's whole name.
            if (hash < 0 || !int.TryParse(part.Substring(hash + 1), out nth))
            {
                t = t.Find(part);
            }
            else
            {
                Transform match = null;
                foreach (Transform child in t)
                {
                    // nth counts down only on children with the same name. For "Offer(Clone)#2",
                    // the first such child takes it to 1 and the second to 0. A #0 or negative N
                    // never reaches 0, so it gives null.
                    if (child.name == part.Substring(0, hash) && --nth == 0)
                    {
                        match = child;
                        break;
                    }
                }
                t = match;
            }
            if (t == null)
            {
                return null;
            }
        }
        return t;
    }

    /// <summary>
    /// When the path finds nothing, a message is printed and the action is skipped.
    /// </summary>
    void WithObject(string path, Action<GameObject> action)
    {
        GameObject go = FindPath(path);
        if (go == null)
        {
            Console.WriteLine("no object at " + path);
            return;
        }
        action(go);
    }

    /// <summary>A tap on the screen where the main camera sees the world point (X, Y, 0): on nothing, so on UICamera.fallThrough.</summary>
    void Tap(string rest)
    {
        // "tap 1.5 -2" projects the world point (1.5, -2, 0) through Camera.main to a screen
        // position.
        string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Vector3 world = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0f);
        // The pointer is moved and a frame stepped before the click, so the click is sent with the
        // new position already in place.
        EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(world));
        EngineHost.Step();
        UICamera.HostClick(null);
        Settle();
    }

    void Hold(string rest)
    {
        // Seconds are the text after the last space: "hold Grid/Offer 1.5" gives path "Grid/Offer"
        // and 1.5 seconds.
        int space = rest.LastIndexOf(' ');
        float seconds = float.Parse(rest.Substring(space + 1), CultureInfo.InvariantCulture);
        WithObject(rest.Substring(0, space), go =>
        {
            // The press lasts for that much game time before the release.
            UICamera.HostPress(go, true);
            EngineHost.Run(seconds);
            UICamera.HostPress(go, false);
        });
        Settle();
    }

    /// <summary>"key KEYCODE" presses and releases a key; "key KEYCODE SECONDS" holds it down for that much game time.</summary>
    void Key(string rest)
    {
        string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The key name is matched without regard to case, so "key space 0.5" holds KeyCode.Space
        // for half a second.
        KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[0], true);
        if (words.Length > 1)
        {
            EngineHost.SetKey(key, true);
            EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            EngineHost.SetKey(key, false);
        }
        else
        {
            EngineHost.PressKey(key);
        }
        Settle();
    }

    // Two paths; quoted, or else split where both halves name objects. "drag PATH X Y" drops at the
    // world point (X, Y, 0), on a touchable point made for the drag.
    void Drag(string rest)
    {
        GameObject from = null;
        GameObject to = null;
        string[] words = rest.Split(' ');
        float x, y;
        // When the last two words both parse as numbers, the drop goes to a point. For example,
        // "drag Grid/Tile_Walk 2 3" drops at (2, 3, 0).
        if (words.Length > 2 && float.TryParse(words[words.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
            && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
        {
            // The temporary target is given a trigger BoxCollider at that world point and is
            // destroyed once the drag is done.
            GameObject point = new GameObject("point");
            point.transform.position = new Vector3(x, y, 0f);
            point.AddComponent<BoxCollider>().isTrigger = true;
            // The words before the two numbers are joined again with spaces, so paths that contain
            // spaces still work; surrounding quotes are stripped.
            WithObject(string.Join(" ", words, 0, words.Length - 2).Trim('"'), go => UICamera.HostDrag(go, point));
            UnityEngine.Object.Destroy(point);
            Settle();
            return;
        }
        if (rest.StartsWith("\""))
        {
            // Splitting "\"A\" \"B\"" on quotes gives "", "A", " ", "B", "", so the paths sit at
            // indexes 1 and 3.
            string[] parts = rest.Split('"');
            from = FindPath(parts[1]);
            to = parts.Length > 3 ? FindPath(parts[3]) : null;
        }
        else
        {
            // Each space is tried from left to right as the split point until both halves name
            // objects. For "UI Root/A UI Root/B", the split after "UI" fails and the split after
            // "A" succeeds.
            for (int i = rest.IndexOf(' '); i > 0 && (from == null || to == null); i = rest.IndexOf(' ', i + 1))
            {
                from = FindPath(rest.Substring(0, i));
                to = FindPath(rest.Substring(i + 1));
            }
        }
        // If either end is missing, a message is printed and nothing is dragged or settled.
        if (from == null || to == null)
        {
            Console.WriteLine("no objects at " + rest);
            return;
        }
        UICamera.HostDrag(from, to);
        Settle();
    }

    // A path then the text: the longest start of the line that names an object with a UIInput.
    void Type(string rest)
    {
        // Prefixes are tried from the whole line down to each earlier space. For "UI
        // Root/Login/UsernameInput hello world", the whole line and "…UsernameInput hello" fail,
        // so the input gets "hello world".
        for (int i = rest.Length; i > 0; i = rest.LastIndexOf(' ', i - 1))
        {
            GameObject go = FindPath(rest.Substring(0, i));
            UIInput input = go != null ? go.GetComponent<UIInput>() : null;
            if (input != null)
            {
                // When the whole line is the path, i equals the length and the text is empty.
                input.value = i < rest.Length ? rest.Substring(i + 1) : "";
                Settle();
                return;
            }
        }
        Console.WriteLine("no input at " + rest);
    }

    /// <summary>
    /// A path prints that object's subtree; an empty path prints every active root.
    /// </summary>
    void Show(string path)
    {
        if (path.Length > 0)
        {
            GameObject go = FindPath(path);
            if (go == null)
            {
                Console.WriteLine("no object at " + path);
                return;
            }
            Print(go.transform, "");
            return;
        }
        foreach (GameObject root in EngineHost.RootObjects())
        {
            if (root.activeInHierarchy)
            {
                Print(root.transform, "");
            }
        }
    }

    /// <summary>
    /// Each object gets one line, indented two spaces per level. Fields appear only when they
    /// differ from a plain default.
    /// </summary>
    static void Print(Transform t, string indent)
    {
        StringBuilder line = new StringBuilder(indent + t.name);
        UILabel label = t.GetComponent<UILabel>();
        if (label != null)
        {
            line.Append(" label=\"" + label.text + "\"");
        }
        UIInput input = t.GetComponent<UIInput>();
        if (input != null)
        {
            line.Append(" input=\"" + input.value + "\"");
        }
        UISprite sprite = t.GetComponent<UISprite>();
        // The sprite is printed only when it has a name.
        if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
        {
            line.Append(" sprite=" + sprite.spriteName);
        }
        if (t.GetComponent<Rigidbody>() != null || t.GetComponent<Camera>() != null)
        {
            Vector3 p = t.position;
            // Adding 0.0 turns a rounded negative zero into positive zero, so -0.04 prints "0.0"
            // instead of "-0.0".
            line.Append(string.Format(CultureInfo.InvariantCulture, " at ({0:0.0}, {1:0.0})", Math.Round(p.x, 1) + 0.0, Math.Round(p.y, 1) + 0.0));
            Renderer r = t.GetComponentInChildren<Renderer>();
            // The first Renderer on this object or its children supplies the color, which is
            // printed only when it is not white.
            if (r != null && r.material.color != Color.white)
            {
                Color c = r.material.color;
                line.Append(string.Format(CultureInfo.InvariantCulture, " color=({0:0.0}, {1:0.0}, {2:0.0}, {3:0.0})", c.r, c.g, c.b, c.a));
            }
        }
        CSScriptableModel model = t.GetComponent<CSScriptableModel>();
        // Health is shown only when it is not at its maximum.
        if (model != null && model.Health != model.MaxHealth)
        {
            line.Append(" health=" + model.Health + "/" + model.MaxHealth);
        }
        // Scale is printed only for objects off the two NGUI layers, and only its y component.
        if (t.localScale != Vector3.one && t.gameObject.layer != LayerMask.NameToLayer("NGUI") && t.gameObject.layer != LayerMask.NameToLayer("NGUIPopup"))
        {
            line.Append(string.Format(CultureInfo.InvariantCulture, " scale={0:0.0}", t.localScale.y));
        }
        Animator animator = t.GetComponent<Animator>();
        if (animator != null)
        {
            foreach (AnimatorControllerParameter p in animator.parameters)
            {
                // Only non-numeric parameters (bools and triggers) are listed, with a "+", and
                // only while GetBool reports them set.
                if (p.type != AnimatorControllerParameterType.Float && p.type != AnimatorControllerParameterType.Int && animator.GetBool(p.name))
                {
                    line.Append(" +" + p.name);
                }
            }
        }
        UIButton button = t.GetComponent<UIButton>();
        if (button != null)
        {
            line.Append(button.isEnabled ? " [button]" : " [button off]");
        }
        Console.WriteLine(line);
        foreach (Transform child in t)
        {
            // Children with activeSelf false are skipped along with their whole subtrees.
            if (child.gameObject.activeSelf)
            {
                Print(child, indent + "  ");
            }
        }
    }
}
