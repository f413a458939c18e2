// Stand-in for NGUI 3.x: rects, widgets, panels, buttons, inputs and sliders, which keep their state.
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint(float relative)
        {
            this.relative = relative;
        }

        public void Set(Transform target, float relative, float absolute)
        {
            this.target = target;
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    [SerializeField] protected float mAlpha = 1f;

    public virtual float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value; }
    }

    /// <summary>
    /// Each SetAnchor overload here only stores the four anchor points, and nothing recomputes the
    /// rect's position or size. NGUI resets and updates the anchors straight away.
    /// </summary>
    public void SetAnchor(Transform t)
    {
        leftAnchor.Set(t, 0f, 0f);
        rightAnchor.Set(t, 1f, 0f);
        bottomAnchor.Set(t, 0f, 0f);
        topAnchor.Set(t, 1f, 0f);
    }

    public void SetAnchor(GameObject go)
    {
        SetAnchor(go ? go.transform : null);
    }

    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        Transform t = go ? go.transform : null;
        leftAnchor.Set(t, 0f, left);
        rightAnchor.Set(t, 1f, right);
        bottomAnchor.Set(t, 0f, bottom);
        topAnchor.Set(t, 1f, top);
    }
}

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public int width
    {
        get { return mWidth; }
        // Only the stored size changes here, for width and height alike. NGUI also marks the
        // widget as changed so it is redrawn, and applies keepAspectRatio, which this stub lacks.
        // The minimum of 2 matches NGUI's default minWidth and minHeight.
        set { mWidth = Mathf.Max(2, value); }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = Mathf.Max(2, value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    // 0..1 across the widget from its left (x) and bottom (y) edges to the pivot.
    public Vector2 pivotOffset
    {
        get
        {
            int p = (int)mPivot;
            return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
        }
    }

    // The four corners in the widget's own space: bottom-left, top-left, top-right, bottom-right.
    public Vector3[] localCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * mWidth;
            float y0 = -po.y * mHeight;
            float x1 = x0 + mWidth;
            float y1 = y0 + mHeight;
            return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
        }
    }
}

public abstract class UIBasicSprite : UIWidget
{
}

public class UISprite : UIBasicSprite
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}

public class UIPanel : UIRect
{
    public int depth;
    public Vector2 clipOffset;

    // Moves the target so it stays inside the panel; this stand-in clips nothing, so it stays put.
    public void ConstrainTargetToBounds(Transform target, bool immediate)
    {
    }
}

public class UIRoot : MonoBehaviour
{
}

public class UIAtlas : MonoBehaviour
{
    [SerializeField] UIAtlas mReplacement;

    public UIAtlas replacement
    {
        get { return mReplacement; }
        set { mReplacement = value != this ? value : null; }
    }
}

public class UIFont : MonoBehaviour
{
    [SerializeField] UIFont mReplacement;

    public UIFont replacement
    {
        get { return mReplacement; }
        set { mReplacement = value != this ? value : null; }
    }
}

public class UIDrawCall : MonoBehaviour
{
    /// <summary>
    /// Does nothing here; NGUI's ReleaseInactive destroys the draw calls kept in its inactive pool.
    /// </summary>
    public static void ReleaseInactive()
    {
    }
}

public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] protected string mPrefix = "";

    public string namePrefix
    {
        get { return mPrefix; }
        set { mPrefix = value; }
    }
}

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIInput : MonoBehaviour
{
    public UILabel label;
    [SerializeField] protected string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value ?? "";
            if (label)
            {
                label.text = mValue;
            }
        }
    }

    public bool isSelected
    {
        get { return UICamera.selectedObject == gameObject; }
        set
        {
            if (value)
            {
                UICamera.selectedObject = gameObject;
            }
            else if (isSelected)
            {
                UICamera.selectedObject = null;
            }
        }
    }
}

public class UIProgressBar : UIWidgetContainer
{
    public delegate void OnDragFinished();

    public OnDragFinished onDragFinished;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] protected float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            // Only the value changes and onChange runs. NGUI also redraws the bar's foreground and
            // thumb, and sets UIProgressBar.current while onChange runs.
            if (v != mValue)
            {
                mValue = v;
                EventDelegate.Execute(onChange);
            }
        }
    }

    // A touch on the bar ends with onDragFinished, as NGUI's slider does on release.
    protected virtual void OnPress(bool pressed)
    {
        // No press moves the value here; NGUI's slider also sets the value from the point where
        // the bar is pressed or dragged.
        if (!pressed && onDragFinished != null)
        {
            onDragFinished();
        }
    }
}

public class UISlider : UIProgressBar
{
}

public class UIButtonColor : UIWidgetContainer
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;

    protected State mState = State.Normal;
    [SerializeField] protected Color mDefaultColor;
    [SerializeField] protected bool mDefaultSet;

    public Color defaultColor
    {
        get
        {
            if (!mDefaultSet)
            {
                UIWidget w = TargetWidget();
                mDefaultColor = w ? w.color : Color.white;
                mDefaultSet = true;
            }
            return mDefaultColor;
        }
        set
        {
            mDefaultColor = value;
            mDefaultSet = true;
        }
    }

    public virtual bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    protected UIWidget TargetWidget()
    {
        GameObject go = tweenTarget ? tweenTarget : gameObject;
        return go.GetComponent<UIWidget>();
    }

    public virtual void SetState(State state, bool instant)
    {
        Color c = defaultColor;
        mState = state;
        UpdateColor(instant);
    }

    /// <summary>
    /// The instant argument is ignored: the state colour is put on the widget at once, whereas NGUI
    /// tweens to it over the button's duration unless instant is true.
    /// </summary>
    public void UpdateColor(bool instant)
    {
        UIWidget w = TargetWidget();
        if (!w)
        {
            return;
        }
        switch (mState)
        {
            case State.Hover: w.color = hover; break;
            case State.Pressed: w.color = pressed; break;
            case State.Disabled: w.color = disabledColor; break;
            default: w.color = defaultColor; break;
        }
    }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string disabledSprite;
    [SerializeField] protected string mNormalSprite;

    public string normalSprite
    {
        get
        {
            if (mNormalSprite == null)
            {
                UISprite s = TargetSprite();
                mNormalSprite = s ? s.spriteName : null;
            }
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            UISprite s = TargetSprite();
            if (s && mState == State.Normal)
            {
                s.spriteName = value;
            }
        }
    }

    // NGUI's rule: a button is enabled while its component and its collider are; switching it
    // switches the collider, so a disabled button takes no touch.
    public override bool isEnabled
    {
        get
        {
            if (!enabled)
            {
                return false;
            }
            Collider c = GetComponent<Collider>();
            // Only a 3D Collider counts here. NGUI also treats an enabled Collider2D as enabling
            // the button, so a button with just a 2D collider reads as disabled in this stub.
            return c != null && c.enabled;
        }
        set
        {
            if (isEnabled == value)
            {
                return;
            }
            Collider c = GetComponent<Collider>();
            if (c != null)
            {
                c.enabled = value;
                SetState(value ? State.Normal : State.Disabled, false);
            }
            else
            {
                enabled = value;
            }
        }
    }

    UISprite TargetSprite()
    {
        GameObject go = tweenTarget ? tweenTarget : gameObject;
        return go.GetComponent<UISprite>();
    }

    public override void SetState(State state, bool instant)
    {
        string normal = normalSprite;
        base.SetState(state, instant);
        UISprite s = TargetSprite();
        if (s)
        {
            s.spriteName = state == State.Disabled && !string.IsNullOrEmpty(disabledSprite) ? disabledSprite : normal;
        }
    }

    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            try
            {
                EventDelegate.Execute(onClick);
            }
            finally
            {
                current = null;
            }
        }
    }
}
