/*
 * Base view for a single command tile. Awake finds a child parameter view. Assigning a model picks
 * the tile icon from the command-type table and passes the model's parameter icon to that child.
 * Highlighting swaps the tile sprite between the normal and highlight names and tweens the scale
 * between 1 and 1.2. Destroy stops any running tween before the base teardown.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class CSCommandView : CSExecutableView {
    protected CSParameterView mParameterView;
    static string NormalSpriteName = "Tile";
    static string HighlightSpriteName = "TileHighlight";

    /// <summary>
    /// Maps each command type to its icon sprite name, and the model setter throws
    /// KeyNotFoundException for a type missing here. Some types share an icon: Throw and
    /// KitchenThrow share one, and so do Shout and KitchenOpenShout.
    /// </summary>
    public static Dictionary<CSCommandType, string> CommandIcons = new Dictionary<CSCommandType, string>(){
        { CSCommandType.Wait,           "button_command_wait"},
        { CSCommandType.Walk,           "button_command_walkStop" },
        { CSCommandType.Shout,          "button_command_shout" },
        { CSCommandType.Color,          "button_command_color" },
        { CSCommandType.Fade,           "button_command_fade" },
        { CSCommandType.Jump,           "button_command_jump" },
        { CSCommandType.Eat,            "button_command_eat" },
        { CSCommandType.PickUp,         "button_command_pickup" },
        { CSCommandType.Throw,          "button_command_throw" },
        { CSCommandType.BuildCrate,     "button_command_buildCrate" },
        { CSCommandType.Bomb,           "button_command_bomb" },
        { CSCommandType.Patrol,         "button_command_patrol" },
        { CSCommandType.Chase,         "buttonCommand_chase" },
        { CSCommandType.Arrest,         "button_command_capture" },
        { CSCommandType.Spawn,          "button_command_spawn" },
        { CSCommandType.Scale,          "button_command_grow" },
        { CSCommandType.Unlock,         "button_command_unlock" },
        { CSCommandType.Move,          "button_command_move" },
        { CSCommandType.Push,          "button_command_push" },
        { CSCommandType.ShowHide,          "button_command_showHide" },
        { CSCommandType.PlaySound,          "button_command_playSound" },
        { CSCommandType.Damage,          "button_command_playerDamage" },
        { CSCommandType.Heal,          "button_command_playerHeal" },
        { CSCommandType.Death,          "button_command_death" },
        { CSCommandType.WinGame,          "button_command_winGame" },
        { CSCommandType.Collect,          "button_command_collect" },
        { CSCommandType.UseToaster,          "button_command_kitchen_use_toaster" },
        { CSCommandType.UseCookingPot,          "button_command_kitchen_use_pot" },
        { CSCommandType.UseBlender,          "button_command_kitchen_use_blender" },
        { CSCommandType.UseCookingPan,          "button_command_kitchen_use_pan" },
        { CSCommandType.KitchenThrow,          "button_command_throw" },
        { CSCommandType.KitchenOpenShout,          "button_command_shout" },
        { CSCommandType.Cook,          "button_command_cook" }
    };

	protected override void Awake () {
		base.Awake ();
        mParameterView = GetComponentInChildren<CSParameterView> ();
	}

	protected override void Start () {
		base.Start ();
	}

    public override CSExecutableModel model { 
        set { 
            base.model = value;

            // Relies on the base setter having stored value in mModel, and the cast throws
            // InvalidCastException if the model is not a CSCommandModel.
            mIconSpriteName = CommandIcons[((CSCommandModel) mModel).commandType];
            UpdateIcon ();

            // Tiles without a child parameter view skip the parameter icon.
            if (mParameterView != null) {
                mParameterView.iconName = mModel.parameterIconName;
            }
        } 
    }

    public override void Highlight (bool value) {
        base.Highlight (value);
        UISprite sprite = gameObject.GetComponent<UISprite>();
        sprite.spriteName = (value)? HighlightSpriteName : NormalSpriteName;

        // Turning highlight on grows the tile from 1 to 1.2, and turning it off shrinks it from
        // 1.2 back to 1, over 0.2 seconds.
        Vector3 toScale = (value)? Vector3.one * 1.2f : Vector3.one;
        Vector3 fromScale = (value)? Vector3.one : Vector3.one * 1.2f;

        // Stopping running tweens and snapping to the start scale first keeps rapid toggles from
        // stacking scale tweens.
        iTween.Stop (gameObject);
        transform.localScale = fromScale;

        iTween.ScaleTo (gameObject, iTween.Hash (
            "time", .2f,
            "scale", toScale,
            "easetype", "easeInOutQuad"
        ));
    }

    /// <summary>
    /// Tweens are stopped before teardown so iTween no longer drives this object once it is
    /// destroyed.
    /// </summary>
    protected override void OnDestroy(){
        iTween.Stop (gameObject);
        base.OnDestroy ();
    }
}
