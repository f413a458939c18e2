// Stand-in for NGUI 3.x: UITweener (TweenScale, TweenFOV), SpringPosition and SpringPanel, on the engine clock.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mStartTime;
    float mDirection = 1f;
    float mFactor;

    protected virtual void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime)
        {
            return;
        }
        mFactor += (duration > 0f ? 1f / duration : 1000f) * mDirection * delta;
        if (style == Style.Loop && mFactor > 1f)
        {
            mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mDirection = -mDirection;
        }
        if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            UITweener before = current;
            current = this;
            EventDelegate.Execute(onFinished);
            current = before;
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        if (method == Method.EaseIn)
        {
            val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
        }
        else if (method == Method.EaseOut)
        {
            val = Mathf.Sin(0.5f * Mathf.PI * val);
        }
        else if (method == Method.EaseInOut)
        {
            val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
        }
        else if (method == Method.BounceIn)
        {
            val = 1f - Bounce(1f - val);
        }
        else if (method == Method.BounceOut)
        {
            val = Bounce(val);
        }
        OnUpdate(val, isFinished);
    }

    static float Bounce(float val)
    {
        if (val < 1f / 2.75f)
        {
            return 7.5625f * val * val;
        }
        if (val < 2f / 2.75f)
        {
            val -= 1.5f / 2.75f;
            return 7.5625f * val * val + 0.75f;
        }
        if (val < 2.5f / 2.75f)
        {
            val -= 2.25f / 2.75f;
            return 7.5625f * val * val + 0.9375f;
        }
        val -= 2.625f / 2.75f;
        return 7.5625f * val * val + 0.984375f;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }
}

public class TweenFOV : UITweener
{
    public float from = 45f;
    public float to = 45f;

    public float value
    {
        get
        {
            Camera cam = GetComponent<Camera>();
            return cam ? cam.fieldOfView : 0f;
        }
        set
        {
            Camera cam = GetComponent<Camera>();
            if (cam)
            {
                cam.fieldOfView = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public static TweenFOV Begin(GameObject go, float duration, float to)
    {
        TweenFOV comp = Begin<TweenFOV>(go, duration);
        comp.from = comp.value;
        comp.to = to;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

public class SpringPosition : MonoBehaviour
{
    public delegate void OnFinished();

    public static SpringPosition current;

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public bool worldSpace = false;
    public bool ignoreTimeScale = false;
    /// <summary>
    /// Nothing in this stub reads this flag; in NGUI, setting it makes each step refresh the scroll
    /// bars of the UIScrollView above the moving object.
    /// </summary>
    public bool updateScrollView = false;
    public OnFinished onFinished;

    float mThreshold;

    void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        Vector3 pos = worldSpace ? transform.position : transform.localPosition;
        if (mThreshold == 0f)
        {
            mThreshold = (target - pos).sqrMagnitude * 0.00001f;
        }
        pos = Vector3.Lerp(pos, target, NGUIMath.SpringLerp(strength, delta));
        bool done = mThreshold >= (target - pos).sqrMagnitude;
        if (done)
        {
            pos = target;
        }
        if (worldSpace)
        {
            transform.position = pos;
        }
        else
        {
            transform.localPosition = pos;
        }
        if (done)
        {
            enabled = false;
            SpringPosition before = current;
            current = this;
            if (onFinished != null)
            {
                onFinished();
            }
            current = before;
        }
    }

    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = go.GetComponent<SpringPosition>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPosition>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        if (!sp.enabled)
        {
            sp.mThreshold = 0f;
            sp.enabled = true;
        }
        return sp;
    }
}

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public static SpringPanel current;

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    // Moves the panel and shifts its clip offset the other way, so the clipped area stays put.
    void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, NGUIMath.SpringLerp(strength, Time.unscaledDeltaTime));
        bool done = (after - target).sqrMagnitude < 0.01f;
        if (done)
        {
            after = target;
        }
        transform.localPosition = after;
        // NGUI's SpringPanel also refreshes the scroll bars of a UIScrollView on the same object
        // after each step; this stub only moves the panel and its clip offset.
        UIPanel panel = GetComponent<UIPanel>();
        if (panel)
        {
            Vector3 moved = after - before;
            panel.clipOffset = new Vector2(panel.clipOffset.x - moved.x, panel.clipOffset.y - moved.y);
        }
        if (done)
        {
            enabled = false;
            SpringPanel was = current;
            current = this;
            if (onFinished != null)
            {
                onFinished();
            }
            current = was;
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}
