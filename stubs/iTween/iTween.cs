// Stand-in for iTween: Hashtable-driven tweens as components that run on the engine clock.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeInOutSine, easeInBack, easeOutBack, easeOutBounce, easeInOutBounce, easeOutExpo, linear }

    static readonly List<iTween> sTweens = new List<iTween>();

    public string type;
    public string method;
    public string _name;
    public float time = 1f;
    public float delay;
    public EaseType easeType = EaseType.easeOutExpo;
    public bool isLocal;

    Hashtable mArgs;
    float mElapsed;
    bool mStarted;
    bool mStopped;
    Action<float> mApply;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        // An odd trailing argument is dropped here. iTween instead logs an error and returns null
        // when the count is odd.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", "by"); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to"); }
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, "rotate", "by"); }
    public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, "punch", "scale"); }
    public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, "color", "to"); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, "color", "fade"); }

    public static void Stop()
    {
        foreach (iTween t in Live())
        {
            t.Dispose();
        }
    }

    public static void Stop(GameObject target)
    {
        Stop(target, false);
    }

    public static void Stop(GameObject target, bool includechildren)
    {
        foreach (iTween t in Live())
        {
            if ((t.gameObject == target || (includechildren && t.transform.IsChildOf(target.transform))))
            {
                t.Dispose();
            }
        }
    }

    public static void StopByName(string name)
    {
        foreach (iTween t in Live())
        {
            if (t._name == name)
            {
                t.Dispose();
            }
        }
    }

    static iTween[] Live()
    {
        sTweens.RemoveAll(t => t == null);
        return sTweens.ToArray();
    }

    static void Launch(GameObject target, Hashtable args, string type, string method)
    {
        Hashtable clean = new Hashtable();
        foreach (DictionaryEntry e in args)
        {
            clean[e.Key.ToString().ToLowerInvariant()] = e.Value;
        }
        // A new tween of a kind replaces the one of that kind already running on the object.
        foreach (iTween old in Live())
        {
            if (old.gameObject == target && old.type == type)
            {
                old.Dispose();
            }
        }
        iTween t = target.AddComponent<iTween>();
        t.type = type;
        t.method = method;
        t.mArgs = clean;
        t._name = clean["name"] as string;
        t.time = clean.ContainsKey("time") ? Convert.ToSingle(clean["time"]) : 1f;
        t.delay = clean.ContainsKey("delay") ? Convert.ToSingle(clean["delay"]) : 0f;
        t.isLocal = clean.ContainsKey("islocal") && (bool)clean["islocal"];
        object ease = clean["easetype"];
        if (ease is EaseType)
        {
            t.easeType = (EaseType)ease;
        }
        else if (ease != null)
        {
            t.easeType = (EaseType)Enum.Parse(typeof(EaseType), ease.ToString(), true);
        }
        sTweens.Add(t);
    }

    void Update()
    {
        if (mStopped)
        {
            return;
        }
        mElapsed += Time.deltaTime;
        if (mElapsed < delay)
        {
            return;
        }
        if (!mStarted)
        {
            mStarted = true;
            mApply = Begin();
        }
        float f = time > 0f ? Math.Min(1f, (mElapsed - delay) / time) : 1f;
        mApply(type == "punch" ? f : Ease(easeType, f));
        if (f >= 1f)
        {
            Dispose();
            object callback = mArgs["oncomplete"];
            if (callback != null)
            {
                GameObject receiver = mArgs["oncompletetarget"] as GameObject;
                if ((object)receiver == null)
                {
                    receiver = gameObject;
                }
                if (receiver != null)
                {
                    receiver.SendMessage(callback.ToString(), mArgs["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    void OnDestroy()
    {
        mStopped = true;
        sTweens.Remove(this);
    }

    void Dispose()
    {
        mStopped = true;
        sTweens.Remove(this);
        Destroy(this);
    }

    /// <summary>Reads the start values and returns what applies an eased fraction.</summary>
    Action<float> Begin()
    {
        Transform tr = transform;
        switch (type + method)
        {
            case "moveto":
            case "moveby":
            {
                Vector3 a = isLocal ? tr.localPosition : tr.position;
                Vector3 b = method == "by" ? a + Amount(Vector3.zero) : Target("position", a);
                if (isLocal)
                {
                    return f => tr.localPosition = a + (b - a) * f;
                }
                return f => tr.position = a + (b - a) * f;
            }
            case "scaleto":
            {
                Vector3 a = tr.localScale;
                Vector3 b = Target("scale", a);
                return f => tr.localScale = a + (b - a) * f;
            }
            case "rotateto":
            case "rotateby":
            {
                Vector3 a = (isLocal ? tr.localRotation : tr.rotation).eulerAngles;
                Vector3 b = method == "by" ? a + Amount(Vector3.zero) * 360f : Shortest(a, Target("rotation", a));
                if (isLocal)
                {
                    return f => tr.localRotation = Quaternion.Euler(a + (b - a) * f);
                }
                return f => tr.rotation = Quaternion.Euler(a + (b - a) * f);
            }
            case "punchscale":
            {
                Vector3 a = tr.localScale;
                Vector3 amount = Amount(Vector3.zero);
                return f => tr.localScale = a + amount * ((float)Math.Sin(Math.PI * 6.0 * f) * (1f - f));
            }
            default:
                return Colour();
        }
    }

    /// <summary>ColorTo and FadeTo: the colour of the renderers' materials (and the children's unless includechildren is false).</summary>
    Action<float> Colour()
    {
        bool children = !mArgs.ContainsKey("includechildren") || (bool)mArgs["includechildren"];
        Renderer[] renderers = children ? gameObject.GetComponentsInChildren<Renderer>() : new[] { GetComponent<Renderer>() };
        List<Action<float>> parts = new List<Action<float>>();
        foreach (Renderer r in renderers)
        {
            if (r == null || r.material == null)
            {
                continue;
            }
            Material m = r.material;
            Color a = m.color;
            Color b = a;
            if (method == "fade")
            {
                b.a = Convert.ToSingle(mArgs["alpha"]);
            }
            else if (mArgs["color"] is Color)
            {
                b = (Color)mArgs["color"];
            }
            parts.Add(f => m.color = new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f));
        }
        return f => parts.ForEach(p => p(f));
    }

    /// <summary>The end value from a Vector3 or Transform under 'key', or from x/y/z over 'current'.</summary>
    Vector3 Target(string key, Vector3 current)
    {
        object v = mArgs[key];
        if (v is Vector3)
        {
            return (Vector3)v;
        }
        if (v is Transform)
        {
            Transform t = (Transform)v;
            return key == "position" ? t.position : key == "scale" ? t.localScale : t.rotation.eulerAngles;
        }
        return Axes(current);
    }

    Vector3 Amount(Vector3 current)
    {
        return mArgs["amount"] is Vector3 ? (Vector3)mArgs["amount"] : Axes(current);
    }

    Vector3 Axes(Vector3 v)
    {
        return new Vector3(
            mArgs.ContainsKey("x") ? Convert.ToSingle(mArgs["x"]) : v.x,
            mArgs.ContainsKey("y") ? Convert.ToSingle(mArgs["y"]) : v.y,
            mArgs.ContainsKey("z") ? Convert.ToSingle(mArgs["z"]) : v.z);
    }

    /// <summary>The end angles moved by whole turns so each axis takes the short way round.</summary>
    static Vector3 Shortest(Vector3 a, Vector3 b)
    {
        return new Vector3(a.x + Delta(a.x, b.x), a.y + Delta(a.y, b.y), a.z + Delta(a.z, b.z));
    }

    static float Delta(float from, float to)
    {
        float d = (to - from) % 360f;
        if (d > 180f)
        {
            d -= 360f;
        }
        if (d < -180f)
        {
            d += 360f;
        }
        return d;
    }

    static float Ease(EaseType ease, float t)
    {
        const float c1 = 1.70158f;
        const float c3 = c1 + 1f;
        switch (ease)
        {
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case EaseType.easeInOutSine: return (float)(-(Math.Cos(Math.PI * t) - 1.0) / 2.0);
            case EaseType.easeInBack: return c3 * t * t * t - c1 * t * t;
            case EaseType.easeOutBack: return 1f + c3 * (t - 1f) * (t - 1f) * (t - 1f) + c1 * (t - 1f) * (t - 1f);
            case EaseType.easeOutBounce: return Bounce(t);
            case EaseType.easeInOutBounce: return t < 0.5f ? (1f - Bounce(1f - 2f * t)) / 2f : (1f + Bounce(2f * t - 1f)) / 2f;
            case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * t);
            default: return t;
        }
    }

    static float Bounce(float t)
    {
        const float n = 7.5625f;
        const float d = 2.75f;
        if (t < 1f / d)
        {
            return n * t * t;
        }
        if (t < 2f / d)
        {
            t -= 1.5f / d;
            return n * t * t + 0.75f;
        }
        if (t < 2.5f / d)
        {
            t -= 2.25f / d;
            return n * t * t + 0.9375f;
        }
        t -= 2.625f / d;
        return n * t * t + 0.984375f;
    }
}
