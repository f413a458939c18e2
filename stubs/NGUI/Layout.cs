// Stand-in for NGUI 3.x: grids, tables, scroll views, centring on a child, and drag-and-drop items.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public delegate void OnReposition();

    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
        Custom,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool animateSmoothly = false;
    public bool hideInactive = false;
    public OnReposition onReposition;
    public Comparison<Transform> onCustomSort;

    public List<Transform> GetChildList()
    {
        return NGUITools.ChildList(transform, hideInactive, (int)sorting, onCustomSort);
    }

    public void AddChild(Transform trans)
    {
        AddChild(trans, true);
    }

    public void AddChild(Transform trans, bool sort)
    {
        if (trans != null)
        {
            trans.parent = transform;
            Reposition();
        }
    }

    protected virtual void Start()
    {
        bool smooth = animateSmoothly;
        animateSmoothly = false;
        Reposition();
        animateSmoothly = smooth;
    }

    // Cells of cellWidth x cellHeight from the grid's origin, maxPerLine to a line (0: one line),
    // shifted so the grid's pivot sits on the origin.
    public virtual void Reposition()
    {
        List<Transform> list = GetChildList();
        int x = 0;
        int y = 0;
        int maxX = 0;
        int maxY = 0;
        Vector3[] positions = new Vector3[list.Count];
        for (int i = 0; i < list.Count; i++)
        {
            float z = list[i].localPosition.z;
            positions[i] = arrangement == Arrangement.Vertical
                ? new Vector3(cellWidth * y, -cellHeight * x, z)
                : new Vector3(cellWidth * x, -cellHeight * y, z);
            maxX = Mathf.Max(maxX, x);
            maxY = Mathf.Max(maxY, y);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
        int cols = arrangement == Arrangement.Vertical ? maxY : maxX;
        int rows = arrangement == Arrangement.Vertical ? maxX : maxY;
        int p = (int)pivot;
        float fx = (p % 3) * 0.5f * cols * cellWidth;
        float fy = -(p / 3) * 0.5f * rows * cellHeight;
        for (int i = 0; i < list.Count; i++)
        {
            Vector3 pos = positions[i] - new Vector3(fx, fy, 0f);
            if (animateSmoothly)
            {
                SpringPosition.Begin(list[i].gameObject, pos, 15f).updateScrollView = true;
            }
            else
            {
                list[i].localPosition = pos;
            }
        }
        if (onReposition != null)
        {
            onReposition();
        }
    }
}

public class UITable : UIWidgetContainer
{
    public delegate void OnReposition();

    public enum Direction
    {
        Down,
        Up,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
        Custom,
    }

    public int columns = 0;
    public Direction direction = Direction.Down;
    public Sorting sorting = Sorting.None;
    public bool hideInactive = true;
    public Vector2 padding = Vector2.zero;
    public OnReposition onReposition;
    public Comparison<Transform> onCustomSort;

    public List<Transform> GetChildList()
    {
        return NGUITools.ChildList(transform, hideInactive, (int)sorting, onCustomSort);
    }

    protected virtual void Start()
    {
        Reposition();
    }

    // Each child's widget bounds make a cell; `columns` cells to a row (0: one row); each column is
    // as wide as its widest cell and each row as tall as its tallest, plus padding on every side.
    public virtual void Reposition()
    {
        List<Transform> list = GetChildList();
        int cols = columns > 0 ? columns : Mathf.Max(1, list.Count);
        int rows = list.Count == 0 ? 0 : (list.Count + cols - 1) / cols;
        Bounds[] bounds = new Bounds[list.Count];
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[rows];
        for (int i = 0; i < list.Count; i++)
        {
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(list[i], !hideInactive);
            Vector3 scale = list[i].localScale;
            b.SetMinMax(Vector3.Scale(b.min, scale), Vector3.Scale(b.max, scale));
            bounds[i] = b;
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], b.size.x);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], b.size.y);
        }
        float y = 0f;
        for (int r = 0; r < rows; r++)
        {
            float x = 0f;
            for (int c = 0; c < cols && r * cols + c < list.Count; c++)
            {
                int i = r * cols + c;
                Bounds b = bounds[i];
                Vector3 pos = list[i].localPosition;
                pos.x = x + padding.x - b.min.x;
                pos.y = direction == Direction.Down ? -(y + padding.y) - b.max.y : y + padding.y - b.min.y;
                list[i].localPosition = pos;
                x += colWidth[c] + padding.x * 2f;
            }
            y += rowHeight[r] + padding.y * 2f;
        }
        if (onReposition != null)
        {
            onReposition();
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    bool mHasStart;
    Vector3 mStartPos;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    void Start()
    {
        Remember();
    }

    void Remember()
    {
        if (!mHasStart)
        {
            mHasStart = true;
            mStartPos = transform.localPosition;
        }
    }

    // Back to where the content started: the view's first position, springs stopped.
    public void ResetPosition()
    {
        Remember();
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp)
        {
            sp.enabled = false;
        }
        transform.localPosition = mStartPos;
        UIPanel p = panel;
        if (p)
        {
            p.clipOffset = Vector2.zero;
        }
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    // A drag scrolls the view; on release the view centres on the child that the drag brought
    // nearest to the centred one's place (NGUI's UICenterOnChild on drag finished).
    void OnDragEnd()
    {
        UICenterOnChild center = NGUITools.FindInParents<UICenterOnChild>(gameObject);
        UICamera.MouseOrTouch touch = UICamera.currentTouch;
        Camera cam = UICamera.currentCamera;
        if (center == null || center.centeredObject == null || touch == null || cam == null)
        {
            return;
        }
        Vector3 move = cam.ScreenToWorldPoint(touch.pos) - cam.ScreenToWorldPoint(touch.pos - touch.totalDelta);
        Vector3 mid = center.centeredObject.transform.position;
        Transform best = null;
        foreach (Transform t in center.transform)
        {
            if (t.gameObject.activeInHierarchy && (best == null || (t.position + move - mid).sqrMagnitude < (best.position + move - mid).sqrMagnitude))
            {
                best = t;
            }
        }
        center.CenterOn(best);
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public float springStrength = 8f;
    public SpringPanel.OnFinished onFinished;
    public OnCenterCallback onCenter;
    // Project addition (not stock NGUI): the child the view first centres on.
    public Transform startCenter;

    GameObject mCenteredObject;
    bool mPlaced;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    // The first placement waits for the first frame, after every Start, so startCenter can be set.
    void Update()
    {
        if (!mPlaced)
        {
            mPlaced = true;
            if (mCenteredObject == null)
            {
                if (startCenter)
                {
                    CenterOn(startCenter);
                }
                else
                {
                    Recenter();
                }
            }
        }
    }

    // Centres on the child nearest the panel's centre.
    public void Recenter()
    {
        UIPanel p = NGUITools.FindInParents<UIPanel>(gameObject);
        Vector3 center = p ? p.transform.position : transform.position;
        Transform best = null;
        float bestDist = float.MaxValue;
        foreach (Transform t in transform)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                continue;
            }
            float d = (t.position - center).sqrMagnitude;
            if (d < bestDist)
            {
                bestDist = d;
                best = t;
            }
        }
        if (best != null)
        {
            CenterOn(best);
        }
    }

    public void CenterOn(Transform target)
    {
        if (target == null)
        {
            return;
        }
        mPlaced = true;
        mCenteredObject = target.gameObject;
        UIPanel p = NGUITools.FindInParents<UIPanel>(gameObject);
        if (p)
        {
            Transform pt = p.transform;
            Vector3 offset = pt.InverseTransformPoint(target.position) - new Vector3(p.clipOffset.x, p.clipOffset.y, 0f);
            offset.z = 0f;
            SpringPanel.Begin(p.gameObject, pt.localPosition - offset, springStrength).onFinished = onFinished;
        }
        if (onCenter != null)
        {
            onCenter(mCenteredObject);
        }
    }
}

public class UIDragDropItem : MonoBehaviour
{
    public enum Restriction
    {
        None,
        Horizontal,
        Vertical,
        PressAndHold,
    }

    public Restriction restriction = Restriction.None;
    public bool cloneOnDrag = false;
    public float pressAndHoldDelay = 1f;
    public bool interactable = true;

    [NonSerialized] protected Transform mTrans;
    [NonSerialized] protected Transform mParent;
    [NonSerialized] protected Collider mCollider;
    [NonSerialized] protected UIButton mButton;
    [NonSerialized] protected UIDragScrollView mDragScrollView;
    [NonSerialized] protected UICamera.MouseOrTouch mTouch;
    [NonSerialized] protected bool mDragging;
    [NonSerialized] protected bool mPressed;
    [NonSerialized] protected float mDragStartTime;

    protected virtual void Start()
    {
        mTrans = transform;
        mCollider = GetComponent<Collider>();
        mButton = GetComponent<UIButton>();
        mDragScrollView = GetComponent<UIDragScrollView>();
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (!interactable)
        {
            return;
        }
        if (isPressed)
        {
            mTouch = UICamera.currentTouch;
            mDragStartTime = Time.unscaledTime + pressAndHoldDelay;
            mPressed = true;
        }
        else
        {
            mPressed = false;
        }
    }

    protected virtual void Update()
    {
        if (restriction == Restriction.PressAndHold && mPressed && !mDragging && mDragStartTime < Time.unscaledTime)
        {
            StartDragging();
        }
    }

    protected virtual void OnDragStart()
    {
        if (!interactable || !enabled || mTouch != UICamera.currentTouch)
        {
            return;
        }
        if (restriction != Restriction.None && mTouch != null)
        {
            Vector2 d = mTouch.totalDelta;
            if (restriction == Restriction.Horizontal && Mathf.Abs(d.x) < Mathf.Abs(d.y))
            {
                return;
            }
            if (restriction == Restriction.Vertical && Mathf.Abs(d.x) > Mathf.Abs(d.y))
            {
                return;
            }
            if (restriction == Restriction.PressAndHold)
            {
                return;
            }
        }
        StartDragging();
    }

    protected virtual void StartDragging()
    {
        if (!interactable || mDragging)
        {
            return;
        }
        if (!cloneOnDrag)
        {
            mDragging = true;
            OnDragDropStart();
            return;
        }
        // The clone is dragged and this item stays where it is.
        GameObject clone = NGUITools.AddChild(transform.parent.gameObject, gameObject);
        clone.transform.localPosition = transform.localPosition;
        clone.transform.localRotation = transform.localRotation;
        clone.transform.localScale = transform.localScale;
        UIButtonColor bc = clone.GetComponent<UIButtonColor>();
        UIButtonColor mine = GetComponent<UIButtonColor>();
        if (bc && mine)
        {
            bc.defaultColor = mine.defaultColor;
        }
        if (mTouch != null && mTouch.pressed == gameObject)
        {
            mTouch.current = clone;
            mTouch.pressed = clone;
            mTouch.dragged = clone;
            mTouch.last = clone;
        }
        UIDragDropItem item = clone.GetComponent<UIDragDropItem>();
        item.mTouch = mTouch;
        item.mPressed = true;
        item.mDragging = true;
        item.Start();
        item.OnDragDropStart();
        if (UICamera.currentTouch == null)
        {
            UICamera.currentTouch = mTouch;
        }
        mTouch = null;
        mPressed = false;
        UICamera.Notify(gameObject, "OnPress", false);
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (!interactable || !mDragging || !enabled || mTouch != UICamera.currentTouch)
        {
            return;
        }
        OnDragDropMove(delta);
    }

    protected virtual void OnDragEnd()
    {
        if (!interactable || !enabled || mTouch != UICamera.currentTouch)
        {
            return;
        }
        StopDragging(UICamera.hoveredObject);
    }

    public void StopDragging(GameObject go)
    {
        if (mDragging)
        {
            mDragging = false;
            OnDragDropRelease(go);
        }
    }

    protected virtual void OnDragDropStart()
    {
        mTrans = transform;
        mCollider = GetComponent<Collider>();
        mButton = GetComponent<UIButton>();
        mDragScrollView = GetComponent<UIDragScrollView>();
        if (mDragScrollView)
        {
            mDragScrollView.enabled = false;
        }
        if (mButton)
        {
            mButton.isEnabled = false;
        }
        else if (mCollider)
        {
            mCollider.enabled = false;
        }
        mParent = mTrans.parent;
    }

    // Follows the pointer: the screen delta moved through the camera that draws the item.
    protected virtual void OnDragDropMove(Vector2 delta)
    {
        Camera cam = UICamera.currentCamera;
        if (cam)
        {
            Vector3 sp = cam.WorldToScreenPoint(mTrans.position);
            mTrans.position = cam.ScreenToWorldPoint(new Vector3(sp.x + delta.x, sp.y + delta.y, sp.z));
        }
        else
        {
            mTrans.localPosition += new Vector3(delta.x, delta.y, 0f);
        }
    }

    protected virtual void OnDragDropRelease(GameObject surface)
    {
        if (cloneOnDrag)
        {
            NGUITools.Destroy(gameObject);
            return;
        }
        mTouch = null;
        if (mButton)
        {
            mButton.isEnabled = true;
        }
        else if (mCollider)
        {
            mCollider.enabled = true;
        }
        if (mDragScrollView)
        {
            mDragScrollView.enabled = true;
        }
        if (mParent != null && mTrans.parent != mParent)
        {
            mTrans.parent = mParent;
        }
        Transform parent = mTrans.parent;
        if (parent != null)
        {
            UIGrid grid = parent.GetComponent<UIGrid>();
            UITable table = parent.GetComponent<UITable>();
            if (grid)
            {
                grid.Reposition();
            }
            if (table)
            {
                table.Reposition();
            }
        }
        OnDragDropEnd();
    }

    protected virtual void OnDragDropEnd()
    {
    }
}
