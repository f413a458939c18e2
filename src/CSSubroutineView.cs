using UnityEngine;

/// <summary>
/// Sequence view for a subroutine block: its icon comes from the command icon table by the model's
/// command type, and highlighting swaps the tile sprite and tweens its scale.
/// </summary>
public class CSSubroutineView : CSSequenceView {
    private static string NormalSpriteName = "Tile";
    private static string HighlightSpriteName = "TileHighlight";

    public override System.Type modelType {
        get {
            return typeof(CSSubroutineModel);
        }
    }

    /// <summary>
    /// Setting the model also refreshes the icon; the value must be a CSSubroutineModel whose
    /// commandType is a key in CommandIcons.
    /// </summary>
    public override CSExecutableModel model {
        set {
            base.model = value;
            mIconSpriteName = CSCommandView.CommandIcons[(mModel as CSSubroutineModel).commandType];
            UpdateIcon();
        }
    }

    public override void Highlight(bool value) {
        base.Highlight(value);

        UISprite background = gameObject.GetComponent<UISprite>();
        background.spriteName = value ? HighlightSpriteName : NormalSpriteName;

        // Highlighting grows the block from 1 to 1.2 over 0.2 s; unhighlighting shrinks it from
        // 1.2 back to 1.
        Vector3 punchScale = value ? Vector3.one * 1.2f : Vector3.one;
        Vector3 originalScale = value ? Vector3.one : Vector3.one * 1.2f;

        iTween.Stop(gameObject);
        transform.localScale = originalScale;
        iTween.ScaleTo(gameObject, iTween.Hash("time", 0.2f, "scale", punchScale, "easetype", "easeInOutQuad"));        
    }
}
