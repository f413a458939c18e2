using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Block view that finds its child CSCodeGrid in Awake and sizes its background sprite to fit the
/// commands that grid holds.
/// </summary>
public class CSSequenceView : CSBlockView {
    protected CSCodeGrid mCodeGrid;

    public CSCodeGrid codeGrid {
        get {
            return mCodeGrid;
        }
    }

    public override System.Type modelType {
        get {
            return typeof(CSSequenceModel);
        }
    }

    protected override void Awake() {
        base.Awake();

        mCodeGrid = GetComponentInChildren<CSCodeGrid>();
    }

    /// <summary>
    /// Sums the scaled widths of the grid's children, or uses 90 when empty. It sets the background
    /// to that width plus both margins and shifts the grid so its contents sit between the margins
    /// at y 35. For example, width 200 with margins 20 and 40 gives a background of 260 and a grid
    /// x of -110.
    /// </summary>
    protected void ResizeWithMargins(int leftMargin, int rightMargin) {
        float codeWidth = 0;

        List<Transform> childList = codeGrid.GetChildList();

        if (childList.Count == 0) {
            codeWidth = 90;
        } else {
            foreach (var child in childList) {
                Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(child);
                Vector3 childScale = child.localScale;
                bounds.min = Vector3.Scale(bounds.min, childScale);
                bounds.max = Vector3.Scale(bounds.max, childScale);

                codeWidth += bounds.size.x;
            }
        }

        UISprite background = GetComponent<UISprite>();
        background.width = Mathf.RoundToInt(codeWidth + leftMargin + rightMargin);

        codeGrid.transform.localPosition = new Vector3(-(codeWidth * 0.5f) - (rightMargin - leftMargin) * 0.5f, 35, 0);
    }

    /// <summary>
    /// Asks this grid and any parent grid to reposition, so enclosing layouts update as well.
    /// </summary>
    public virtual void Resize() {
        mCodeGrid.repositionNow = true;

        if (parentCodeGrid != null)
            parentCodeGrid.repositionNow = true;
    }
}
