/*
 * Lays out its child tiles left to right in a single row, ordered by their current local X. Each
 * slot is sized from the child's scaled widget bounds, and shorter tiles are centered vertically
 * against the tallest. Adding or removing a child re-lays out at once, while repositionNow defers
 * a layout to the next Update, after which the component disables itself again. Positions go
 * through spring animation when animateSmoothly is set during play.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CSCodeGrid : UIWidgetContainer
{
	public delegate void OnReposition ();

	public UIWidget.Pivot pivot;
	public Vector2 padding = Vector2.zero;
	public bool animateSmoothly = true;
	public bool hideInactive = true;
	public bool keepWithinPanel = false;
	public OnReposition onReposition;

	/// <summary>
	/// Set when a layout is requested before Init or through repositionNow; Update consumes it.
	/// </summary>
	protected bool mReposition = false;
	protected UIPanel mPanel;
	protected bool mInitDone = false;

	/// <summary>
	/// Want to update the table?
	/// </summary>

	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	/// <summary>
	/// Sorted by local X; with hideInactive set, inactive children are left out, so indexes count
	/// only visible tiles.
	/// </summary>
	public List<Transform> GetChildList ()
	{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();

		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (!hideInactive || (t != null && NGUITools.GetActive(t.gameObject)))
				list.Add(t);
		}
		list.Sort(SortHorizontal);
		return list;
	}

	public Bounds GetBounds()
	{
		return NGUIMath.CalculateRelativeWidgetBounds(transform);
	}
	
	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		// Returns null for an index at or past the end.
		return index < list.Count ? list[index] : null;
	}

	public int GetIndex(Transform trans)
	{
		return GetChildList().IndexOf(trans);
	}

	public void AddChild(Transform trans)
	{
        AddChild(trans, true);
    }

	public void AddChild(Transform trans, bool sort)
    {
		if(trans != null)
        {
		    // Reparents and re-lays out at once; a null transform is ignored.
		    trans.parent = transform;
		    RepositionVariableSize(GetChildList());
        }
    }

    public bool RemoveChild(Transform t)
    {
	    List<Transform> list = GetChildList();
	    // Returns false, changing nothing, when t is not in the child list, including inactive
	    // children hidden by hideInactive.
	    if (list.Remove(t))
        {
            t.parent = null;
		    RepositionVariableSize(GetChildList());
            return true;
        }
        return false;
	}

	protected virtual void Init ()
	{
		mInitDone = true;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
	}

	/// <summary>
	/// If the table has already been initialized, you should call Reposition() after you change the list's contents in code.
	/// </summary>

	protected virtual void Start ()
	{
		// The first layout is applied instantly rather than animated, then the component disables
		// itself until repositionNow re-enables it.
		if (!mInitDone) Init();
		bool smooth = animateSmoothly;
		animateSmoothly = false;
		Reposition();
		animateSmoothly = smooth;
		enabled = false;
	}

	protected virtual void Update ()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	/// <summary>
	/// Sort the list by the children's horizontal position.
	/// </summary>

	static public int SortHorizontal (Transform a, Transform b)
	{
		return a.localPosition.x.CompareTo(b.localPosition.x);
	}
	
	/// <summary>
	/// Custom sorting function can be defined on a derived class.
	/// </summary>

	protected virtual void Sort (List<Transform> list) 
	{
	}

	public int GetIndexFromPosition(Vector3 pos)
	{
		List<Transform> children = GetChildList();
		
		// figure out what index we're inserting this guy at
		int count = children.Count;
		// Children are X-sorted, so the first child right of pos gives the insert index; e.g.
		// children at 40, 120, 200 and pos.x 150 give 2, pos.x 300 gives 3, and an empty grid
		// gives 0.
		for (int i = 0, imax = count; i < imax; ++i)
		{
			Transform child = children[i];
			if (pos.x < child.localPosition.x)
				return i;
		}
		return children.Count;
	}

	/// <summary>
	/// First pass: calculate the width and height of all elements, arrange them accordingly
	/// </summary>

	[ContextMenu("Execute")]
	public virtual void Reposition ()
	{
		// While playing and active but not yet initialized, the layout is deferred to Update by
		// flag.
		if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this))
		{
			mReposition = true;
			return;
		}
		if (!mInitDone) Init();
		
		RepositionVariableSize(GetChildList());

		if (keepWithinPanel) ConstrainWithinPanel();

		if (onReposition != null) onReposition();
	}
		
	public void ConstrainWithinPanel ()
	{
		if (mPanel != null) mPanel.ConstrainTargetToBounds(transform, true);
	}
	
	protected void RepositionVariableSize (List<Transform> children)
	{
		float xOfs = 0f;
		float yOfs = 0f;

		int rows = 1;
		int cols = children.Count;
		// One row with one column per child, so each column's bounds hold a single child plus the
		// origin that Encapsulate on a default Bounds includes.
		var bounds = new Bounds[rows, cols];
		var columns = new Bounds[cols];
		var rowBounds = new Bounds[rows];
		
		int x = 0;
		int y = 0;
		
		for (int i = 0, imax = children.Count; i < imax; ++i)
		{
			Transform t = children[i];
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t, !hideInactive);
			Vector3 scale = t.localScale;
			b.min = Vector3.Scale(b.min, scale);
			b.max = Vector3.Scale(b.max, scale);
			bounds[y,x] = b;
			columns[x].Encapsulate(b);
			rowBounds[y].Encapsulate(b);
			x++;
		}
		
		x = 0;
		y = 0;
		for (int i = 0, imax = children.Count; i < imax; ++i)
		{
			Transform t = children[i];
			Bounds b = bounds[y,x];
			Bounds col = columns[x];
			Bounds row = rowBounds[y];
			Vector3 pos = t.localPosition;
			// Each child's left edge lands on the running offset: for bounds min -40, max 40 and
			// no padding, the first child gets x 40 and the offset becomes 80, so the next such
			// child gets x 120. Y aligns tops, then lowers shorter tiles by half the height
			// difference.
			pos.x = xOfs + b.extents.x - b.center.x;
			pos.x += b.min.x - col.min.x + padding.x;
			pos.y = -yOfs - b.extents.y - b.center.y;
			pos.y += ((b.max.y - b.min.y) - (row.max.y - row.min.y)) * 0.5f - padding.y;
			xOfs += (col.max.x - col.min.x) + padding.x * 2f;
			if (animateSmoothly && Application.isPlaying)
			{
				SpringPosition sp = SpringPosition.Begin(t.gameObject, pos, 15f);
				sp.updateScrollView = true;
				sp.ignoreTimeScale = true;
			}
			else t.localPosition = pos;
			x++;
		}
	}
}
