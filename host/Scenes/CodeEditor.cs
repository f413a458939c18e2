// The code editor (CSCodeEditorUI) and the code library (CSCodeLibraryUI), with the tile, event-row,
// block and parameter-selector prefabs they instantiate. Every UI prefab is on the NGUI layer.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The library's command tiles: "Tile_" + command, with the view that makes its model. Generic
    /// commands go in "Scroll View/Grid", the Foo-specific ones in "FooSpecificGrid" (the tutorials
    /// look for Tile_Walk, Tile_Cook, Tile_KitchenThrow there, and Tile_BuildCrate, Tile_Move, Tile_Bomb).
    /// </summary>
    public static readonly Dictionary<CSCommandType, Type> LibraryTiles = new Dictionary<CSCommandType, Type>
    {
        { CSCommandType.Walk, typeof(CSWalkByView) },
        { CSCommandType.Wait, typeof(CSWaitView) },
        { CSCommandType.Shout, typeof(CSShoutView) },
        { CSCommandType.Color, typeof(CSColorView) },
        { CSCommandType.Fade, typeof(CSFadeView) },
        { CSCommandType.Jump, typeof(CSJumpView) },
        { CSCommandType.Eat, typeof(CSEatView) },
        { CSCommandType.PickUp, typeof(CSPickupPropView) },
        { CSCommandType.Throw, typeof(CSThrowView) },
        { CSCommandType.BuildCrate, typeof(CSBuildCrateView) },
        { CSCommandType.Bomb, typeof(CSBombView) },
        { CSCommandType.Chase, typeof(CSChaseView) },
        { CSCommandType.Patrol, typeof(CSPatrolView) },
        { CSCommandType.Arrest, typeof(CSArrestView) },
        { CSCommandType.Scale, typeof(CSScaleView) },
        { CSCommandType.Unlock, typeof(CSUnlockView) },
        { CSCommandType.Move, typeof(CSMoveView) },
        { CSCommandType.Push, typeof(CSPushView) },
        { CSCommandType.Spawn, typeof(CSSpawnPropView) },
        { CSCommandType.Damage, typeof(CSDamageView) },
        { CSCommandType.Heal, typeof(CSHealView) },
        { CSCommandType.Death, typeof(CSDeathView) },
        { CSCommandType.PlaySound, typeof(CSPlaySoundView) },
        { CSCommandType.WinGame, typeof(CSWinGameView) },
        { CSCommandType.Collect, typeof(CSCollectView) },
        { CSCommandType.Cook, typeof(CSCookView) },
        { CSCommandType.KitchenThrow, typeof(CSKitchenThrowView) },
    };

    [Prefab("Prefabs/CodeEditor")]
    static GameObject CodeEditor()
    {
        GameObject go = UIGo("CodeEditor", null);
        GameObject scroll = UIGo("Scroll View", go);
        scroll.AddComponent<UIPanel>();
        scroll.AddComponent<UIScrollView>();
        GameObject grid = UIGo("Grid", scroll);
        UIGrid rows = grid.AddComponent<UIGrid>();
        rows.arrangement = UIGrid.Arrangement.Vertical;
        rows.cellHeight = 115f;
        grid.AddComponent<UICenterOnChild>();
        UIGo("TutorialTarget", go);
        UIGo("TutorialTarget2", go);

        CSCodeEditorUI editor = go.AddComponent<CSCodeEditorUI>();
        editor.CommandPrefab = Resources.Load<GameObject>("Prefabs/CommandTile");
        editor.CommandParamPrefab = Resources.Load<GameObject>("Prefabs/CommandParamTile");
        editor.LoopBlockPrefab = Resources.Load<GameObject>("Prefabs/LoopBlock");
        editor.ConditionalBlockPrefab = Resources.Load<GameObject>("Prefabs/ConditionalBlock");
        editor.EventLinkPrefab = Resources.Load<GameObject>("Prefabs/EventLink");
        editor.EventTilePrefab = Resources.Load<GameObject>("Prefabs/EventTile");
        editor.SubroutinePrefab = Resources.Load<GameObject>("Prefabs/SubroutineTile");
        return go;
    }

    [Prefab("Prefabs/CodeLibrary")]
    static GameObject CodeLibrary()
    {
        GameObject go = UIGo("CodeLibrary", null);
        GameObject scroll = UIGo("Scroll View", go);
        scroll.AddComponent<UIPanel>();
        scroll.AddComponent<UIScrollView>();
        GameObject generic = UIGo("Grid", scroll);
        generic.AddComponent<UITable>();
        GameObject specific = UIGo("FooSpecificGrid", go);
        specific.AddComponent<UITable>();
        foreach (KeyValuePair<CSCommandType, Type> tile in LibraryTiles)
        {
            GameObject parent = CSScriptableGlobals.GenericCommands.Contains(tile.Key) ? generic : specific;
            LibraryTile(Tile("Tile_" + tile.Key, parent, false), tile.Value);
        }
        LibraryTile(LoopBlock("LoopBlockTile", go), typeof(CSLoopView));
        LibraryTile(ConditionalBlock("ConditionalBlockTile", go), typeof(CSConditionalView));
        // Below the editor, as on screen: a tile pulled out of a library that scrolls (more than six
        // generic tiles) must move up, since a sideways drag scrolls the library instead.
        foreach (Transform child in go.transform)
        {
            child.localPosition = new Vector3(0f, -2000f, 0f);
        }
        go.AddComponent<CSCodeLibraryUI>();
        return go;
    }

    /// <summary>
    /// A library tile: its view, marked as the tray's template, cloned when dragged out; a tap
    /// (its button, wired to OnButtonPress) appends it to the centred row.
    /// </summary>
    static void LibraryTile(GameObject go, Type view)
    {
        CSExecutableView v = (CSExecutableView)go.AddComponent(view);
        v.trayTemplate = true;
        v.cloneOnDrag = true;
        go.AddComponent<UIButton>().onClick.Add(new EventDelegate(v, "OnButtonPress"));
    }

    /// <summary>One event row: its event slot, the command slot holding the code grid, the timer head and the indents.</summary>
    [Prefab("Prefabs/EventLink")]
    static GameObject EventLink()
    {
        GameObject go = UIGo("EventLink", null);
        Sprite(go, "EventLink", 800, 100);
        UIGo("EventSlot", go);
        GameObject slot = UIGo("CommandSlot", go);
        slot.AddComponent<BoxCollider>().size = new Vector3(600f, 100f, 1f);
        slot.AddComponent<UIDragScrollView>();
        UIGo("Grid", slot).AddComponent<CSCodeGrid>();
        Sprite(UIGo("TimerHead", go), "TimerHead", 10, 100);
        GameObject[] indents = new GameObject[7];
        for (int i = 0; i < indents.Length; i++)
        {
            indents[i] = UIGo("Indent" + i, go);
        }
        go.AddComponent<CSEventLinkView>().TileIndents = indents;
        return go;
    }

    /// <summary>The event tile in a row's slot: a button with its icon and parameter; the event's view is added at run time.</summary>
    [Prefab("Prefabs/EventTile")]
    static GameObject EventTile()
    {
        GameObject go = Tile("EventTile", null, true);
        go.GetComponent<UISprite>().spriteName = "EventTile";
        go.AddComponent<UIButton>();
        go.AddComponent<UIDragScrollView>();
        return go;
    }

    [Prefab("Prefabs/CommandTile")]
    static GameObject CommandTile()
    {
        return Tile("CommandTile", null, false);
    }

    [Prefab("Prefabs/CommandParamTile")]
    static GameObject CommandParamTile()
    {
        return Tile("CommandParamTile", null, true);
    }

    [Prefab("Prefabs/SubroutineTile")]
    static GameObject SubroutineTile()
    {
        GameObject go = Tile("SubroutineTile", null, true);
        UIGo("Grid", go).AddComponent<CSCodeGrid>();
        return go;
    }

    [Prefab("Prefabs/LoopBlock")]
    static GameObject LoopBlockPrefab()
    {
        return LoopBlock("LoopBlock", null);
    }

    [Prefab("Prefabs/ConditionalBlock")]
    static GameObject ConditionalBlockPrefab()
    {
        return ConditionalBlock("ConditionalBlock", null);
    }

    /// <summary>A loop: a tile with its count parameter and a code grid for the repeated tiles.</summary>
    static GameObject LoopBlock(string name, GameObject parent)
    {
        GameObject go = Tile(name, parent, true);
        UIGo("Grid", go).AddComponent<CSCodeGrid>();
        return go;
    }

    /// <summary>A conditional: its parameter, then its category button, the true and false icons and a code grid.</summary>
    static GameObject ConditionalBlock(string name, GameObject parent)
    {
        GameObject go = Tile(name, parent, true);
        GameObject category = UIGo("Category", go);
        Sprite(category, "button_parameter_category", 60, 60);
        category.AddComponent<BoxCollider>().size = new Vector3(60f, 60f, 1f);
        CSConditionalCategoryView categoryView = category.AddComponent<CSConditionalCategoryView>();
        categoryView.ParameterSelectorPrefab = Resources.Load<GameObject>("Prefabs/ParameterSelector");
        categoryView.parameterView = go.transform.Find("Param").GetComponent<CSParameterView>();
        UIGo("TrueIcon", go);
        UIGo("FalseIcon", go);
        UIGo("Grid", go).AddComponent<CSCodeGrid>();
        return go;
    }

    /// <summary>
    /// A tile: a collider, the "Tile" sprite and its "Icon"; with a parameter, a "Param" button
    /// (its own sprite, collider and "ParamIcon") that opens the parameter selector.
    /// </summary>
    static GameObject Tile(string name, GameObject parent, bool withParameter)
    {
        GameObject go = UIGo(name, parent);
        Sprite(go, "Tile", 80, 80);
        go.AddComponent<BoxCollider>().size = new Vector3(80f, 80f, 1f);
        Sprite(UIGo("Icon", go), null, 60, 60);
        if (withParameter)
        {
            GameObject param = UIGo("Param", go);
            param.transform.localPosition = new Vector3(0f, -30f, 0f);
            Sprite(param, "ParamButton", 40, 40);
            param.AddComponent<BoxCollider>().size = new Vector3(40f, 40f, 1f);
            param.AddComponent<UIDragScrollView>();
            Sprite(UIGo("ParamIcon", param), null, 30, 30);
            param.AddComponent<CSParameterView>().ParameterSelectorPrefab = Resources.Load<GameObject>("Prefabs/ParameterSelector");
        }
        return go;
    }

    /// <summary>The pop-up grid of choices that a parameter button opens.</summary>
    [Prefab("Prefabs/ParameterSelector")]
    static GameObject ParameterSelector()
    {
        GameObject go = UIGo("ParameterSelector", null);
        GameObject grid = UIGo("Grid", go);
        UIGrid choices = grid.AddComponent<UIGrid>();
        choices.cellWidth = 60f;
        choices.cellHeight = 60f;
        go.AddComponent<CSParameterSelector>().ParameterViewPrefab = Resources.Load<GameObject>("Prefabs/ParameterChoice");
        return go;
    }

    [Prefab("Prefabs/ParameterChoice")]
    static GameObject ParameterChoice()
    {
        GameObject go = UIGo("ParameterChoice", null);
        Sprite(go, "ParamButton", 50, 50);
        go.AddComponent<BoxCollider>().size = new Vector3(50f, 50f, 1f);
        Sprite(UIGo("ParamIcon", go), null, 40, 40);
        go.AddComponent<CSParameterChoice>();
        return go;
    }

    /// <summary>An object on the NGUI layer.</summary>
    static GameObject UIGo(string name, GameObject parent)
    {
        GameObject go = Build.Go(name, parent);
        go.layer = LayerMask.NameToLayer("NGUI");
        return go;
    }

    static UISprite Sprite(GameObject go, string spriteName, int width, int height)
    {
        UISprite sprite = go.AddComponent<UISprite>();
        sprite.spriteName = spriteName;
        sprite.width = width;
        sprite.height = height;
        return sprite;
    }
}
