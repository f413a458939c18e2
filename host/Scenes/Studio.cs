// The studio (H-Studio): the StudioMenu scene with its level thumbnails and detail cards, the
// Platformer scene where a child edits and plays a level, and the FSProps/* and studio GUI prefabs.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Builds the studio menu: a game state and UI root, then an FSMainMenu object with three
    /// scroll views, its tab and home buttons, and the prefabs stored on the menu.
    /// </summary>
    [Scene("StudioMenu")]
    static void StudioMenu()
    {
        Build.GameState();
        GameObject ui = Build.UIRoot();
        GameObject go = Build.Go("StudioMenu", ui);
        FSMainMenu menu = go.AddComponent<FSMainMenu>();
        // Each path is "panel/view". The loop reuses a panel it already made, so both UserPanel
        // paths share one panel: the first finds nothing and creates UserPanel, the second finds
        // that one and adds its view beside the first.
        foreach (string path in new[] { "UserPanel/DraftScrollView", "UserPanel/PublishedScrollView", "EveryonePanel/PublishedScrollView" })
        {
            string[] names = path.Split('/');
            Transform panel = go.transform.Find(names[0]);
            // The panel is looked up by name under the menu, so this relies on Build.Go giving the
            // new object the name it is passed; the later Find of
            // "UserPanel/DraftScrollView/Table" relies on the same naming.
            GameObject view = Build.Go(names[1], panel != null ? panel.gameObject : Build.Go(names[0], go));
            view.AddComponent<UIPanel>();
            view.AddComponent<UIScrollView>();
            Build.Add<UITable>(view, "Table");
        }
        // The drafts' table sorts by the menu's onCustomSort: the new-level tile first, then the newest.
        GameObject drafts = go.transform.Find("UserPanel/DraftScrollView/Table").gameObject;
        // If a name in the paths above changes, the Find on the line before returns null and
        // reading its gameObject throws, so the path there must match the loop's names.
        drafts.GetComponent<UITable>().sorting = UITable.Sorting.Custom;
        Build.Button(go, "UserTab", menu, "UserTabCallback", "My Levels");
        Build.Button(go, "EveryoneTab", menu, "EveryoneTabCallback", "Everyone");
        Build.Button(go, "HomeButton", menu, "HomeButtonCallback", "Home");
        // The new-level prefab is loaded before the AddChild below, which needs it; loaded after,
        // AddChild would get a null prefab.
        menu.DraftNewLevelThumbnailPrefab = Resources.Load<GameObject>("Prefabs/FSDraftLevelNew");
        // The scene's own new-level tile, which a guest keeps; a child's list is cleared and refilled.
        NGUITools.AddChild(drafts, menu.DraftNewLevelThumbnailPrefab);
        // The remaining thumbnail and popup prefabs are only stored on the menu; nothing in this
        // setup instantiates them.
        menu.DraftLevelThumbnailPrefab = Resources.Load<GameObject>("Prefabs/FSDraftLevelThumbnail");
        menu.PublishedLevelThumbnailPrefab = Resources.Load<GameObject>("Prefabs/FSPublishedLevelThumbnail");
        menu.PublicLevelThumbnailPrefab = Resources.Load<GameObject>("Prefabs/FSPublicLevelThumbnail");
        menu.LevelDetailPopupPrefab = Resources.Load<GameObject>("Prefabs/FSLevelDetailPopup");
        menu.PublicLevelDetailPopupPrefab = Resources.Load<GameObject>("Prefabs/FSPublicLevelDetailPopup");
    }

    /// <summary>
    /// The new-level tile has no icon or name label: only a tap target that calls AddCallback on
    /// its own FSDraftLevelNew.
    /// </summary>
    [Prefab("Prefabs/FSDraftLevelNew")]
    static GameObject FSDraftLevelNew()
    {
        GameObject go = Build.Go("FSDraftLevelNew");
        // This is the three-argument Tappable below, a UI button, not the one-argument trigger box
        // used by the sandbox scenery.
        Tappable(go, go.AddComponent<FSDraftLevelNew>(), "AddCallback");
        return go;
    }

    /// <summary>
    /// The three thumbnail prefabs differ only in their component type and object name; each gets
    /// the same icon, label and ChooseCallback wiring.
    /// </summary>
    [Prefab("Prefabs/FSDraftLevelThumbnail")] static GameObject FSDraftLevelThumbnail() { return Thumbnail<FSDraftLevelThumbnail>("FSDraftLevelThumbnail"); }
    [Prefab("Prefabs/FSPublishedLevelThumbnail")] static GameObject FSPublishedLevelThumbnail() { return Thumbnail<FSPublishedLevelThumbnail>("FSPublishedLevelThumbnail"); }
    [Prefab("Prefabs/FSPublicLevelThumbnail")] static GameObject FSPublicLevelThumbnail() { return Thumbnail<FSPublicLevelThumbnail>("FSPublicLevelThumbnail"); }

    /// <summary>A level's tile: its icon and name; a tap chooses it.</summary>
    static GameObject Thumbnail<T>(string name) where T : MonoBehaviour
    {
        GameObject go = Build.Go(name);
        // The component is added before the button so the EventDelegate can point at it. NGUI
        // resolves "ChooseCallback" by name at run time, and the MonoBehaviour constraint does not
        // check that T has that method.
        Tappable(go, go.AddComponent<T>(), "ChooseCallback");
        Build.Add<UITexture>(go, "Icon");
        Build.Label(go, "LevelName");
        return go;
    }

    /// <summary>
    /// Makes an object clickable the NGUI way: UICamera raycasts against colliders, so the box is
    /// what receives the touch, and the UIButton then calls the named method on the target.
    /// </summary>
    static void Tappable(GameObject go, MonoBehaviour target, string method)
    {
        // Every caller gets the same 160 by 120 hit area whatever its sprite size: the new-level
        // tile, the thumbnails and the inventory icon.
        go.AddComponent<BoxCollider>().size = new Vector3(160f, 120f, 1f);
        go.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
    }

    /// <summary>The card of one's own level: play, edit, publish, clone, remix, delete.</summary>
    [Prefab("Prefabs/FSLevelDetailPopup")]
    static GameObject FSLevelDetailPopup()
    {
        FSLevelDetailPopup popup;
        // DetailCard hands back only the root, so the panel is found again by name; this relies on
        // the popup's panel being a direct child called "Panel".
        GameObject go = DetailCard("FSLevelDetailPopup", out popup);
        GameObject panel = go.transform.Find("Panel").gameObject;
        // These five add to the Play, Remix and Close buttons DetailCard made. Each name b gives a
        // button "bButton" calling "bCallback", e.g. Clone gives CloneButton calling
        // CloneCallback.
        foreach (string b in new[] { "Publish", "Edit", "Clone", "Delete", "Share" })
        {
            Build.Button(panel, b + "Button", popup, b + "Callback", b);
        }
        return go;
    }

    /// <summary>
    /// The card of someone else's level has only the shared buttons: play, remix and close.
    /// </summary>
    [Prefab("Prefabs/FSPublicLevelDetailPopup")]
    static GameObject FSPublicLevelDetailPopup()
    {
        FSPublicLevelDetailPopup popup;
        // The popup component is not needed beyond DetailCard here, so the out value is dropped.
        return DetailCard("FSPublicLevelDetailPopup", out popup);
    }

    /// <summary>
    /// The part both detail cards share. The out parameter hands the popup component back so a
    /// caller can wire more buttons to it.
    /// </summary>
    static GameObject DetailCard<T>(string name, out T popup) where T : FSLevelDetailPopupBase
    {
        GameObject go = Build.Popup(name, out popup, out GameObject panel);
        Build.Label(panel, "LevelName");
        Build.Label(panel, "StatsLabel");
        Build.Add<UITexture>(panel, "Icon");
        Build.Button(panel, "PlayButton", popup, "PlayCallback", "Play");
        Build.Button(panel, "RemixButton", popup, "RemixCallback", "Remix");
        Build.Button(panel, "CloseButton", popup, "CloseButtonCallback", "X");
        return go;
    }

    /// <summary>The popup after playing someone's level: home, replay, remix and the thumbs.</summary>
    [Prefab("Prefabs/FSGameFeedbackPopup")]
    static GameObject FSGameFeedbackPopup()
    {
        FSGameFeedbackPopup popup;
        GameObject go = Build.Popup("FSGameFeedbackPopup", out popup, out GameObject panel);
        Build.Label(panel, "LevelName");
        Build.Add<UITexture>(panel, "Icon");
        // The same naming rule as the detail card, e.g. ThumbsUp gives ThumbsUpButton calling
        // ThumbsUpCallback.
        foreach (string b in new[] { "Home", "Replay", "Remix", "ThumbsUp", "ThumbsDown", "Report", "Share" })
        {
            Build.Button(panel, b + "Button", popup, b + "Callback", b);
        }
        return go;
    }

    /// <summary>
    /// Builds the level editor and player: facade, camera, scene controller with a default level,
    /// processor, editor controller, then the UI panels, which are handed to the facade at the end.
    /// </summary>
    [Scene("Platformer")]
    static void Platformer()
    {
        Build.GameState();
        GameObject ui = Build.UIRoot();
        StudioFacade facade = Facade<StudioFacade>("StudioFacade");

        Camera camera = Build.MainCamera();
        // CameraFollow and SpringPosition are added disabled, so neither moves the camera from
        // this start position when the scene opens. UICamera makes this camera the one NGUI
        // raycasts from.
        camera.transform.position = new Vector3(0f, 2f, -20f);
        camera.gameObject.AddComponent<CameraFSM>();
        camera.gameObject.AddComponent<CameraFollow>().enabled = false;
        camera.gameObject.AddComponent<UICamera>();
        camera.gameObject.AddComponent<SpringPosition>().enabled = false;

        // The scene controller first, so it loads the chosen level (and its player) before the
        // editor starts; with no level (a guest), the scene's own plain level stays.
        GameObject sceneGo = Build.Go("Scene");
        sceneGo.AddComponent<FSPlatformController>();
        // The default level lives under the scene controller's object: one player Foo, a ground
        // strip and a star.
        GameObject player = Place(new Placed("Foos/FooPolice", "Player", 0f), sceneGo);
        // The placed Foo's model data is set to player 1.
        player.GetComponent<CSScriptableModel>().data.PlayerNumber = 1;
        // The brick's box is one unit standing on its origin, so a scale of 21 on x makes the
        // ground 21 units wide and still one unit high.
        Place(new Placed("FSProps/FSBrick", "Ground", 0f, -1f), sceneGo).transform.localScale = new Vector3(21f, 1f, 1f);
        Place(new Placed("FSProps/FSStar", "Star", 3f), sceneGo);
        CSProcessor processor = Build.Go("Processor").AddComponent<CSProcessor>();

        GameObject editorGo = Build.Go("EditorController");
        StudioEditorController editor = editorGo.AddComponent<StudioEditorController>();
        editorGo.AddComponent<FSOpeningCutscene>();
        editorGo.AddComponent<FSInteractionController>();
        Build.Go("Grid").AddComponent<Grid3D>();

        GameObject fooPanelGo = Build.Go("FooPanel", ui);
        CSFooPanelUI fooPanel = fooPanelGo.AddComponent<CSFooPanelUI>();
        // Unlike the sandbox's Foo panel, "FooButton" here is a bare object with no UIButton, and
        // the panel has no grid or templates.
        Build.Go("FooButton", fooPanelGo);
        CSCodeEditorUI codeEditor = Child(ui, "Prefabs/CodeEditor", "CodeEditor").GetComponent<CSCodeEditorUI>();
        CSCodeLibraryUI codeLibrary = Child(ui, "Prefabs/CodeLibrary", "CodeLibrary").GetComponent<CSCodeLibraryUI>();
        // The cleared card is only built under the UI root; nothing in this setup keeps a
        // reference to it.
        LevelClearedCard(ui);

        // The HUD, wired in the inspector to the editor controller.
        GameObject hud = Build.Go("HUD", ui);
        // Each HUD button is both stored on the editor and wired to one of its methods. Pause here
        // calls PauseAndReset, where the sandbox's Pause does not reset.
        editor.PlayButton = Build.Button(hud, "PlayButton", editor, "Play", "Play");
        editor.PauseButton = Build.Button(hud, "PauseButton", editor, "PauseAndReset", "Pause");
        editor.HomeButton = Build.Button(hud, "HomeButton", editor, "ExitLevel", "Home");
        editor.drawButton = Build.Button(hud, "DrawButton", editor, "ChangeToDrawState", "Draw");
        editor.eraseButton = Build.Button(hud, "EraseButton", editor, "ChangeToEraseState", "Erase");
        GameObject controlsGo = Build.Go("PlayerControls", ui);
        FSPlayerControlsUI controls = controlsGo.AddComponent<FSPlayerControlsUI>();
        // The movement and jump buttons get no click callback; only their sprites are stored on
        // the controls component.
        controls.moveLeftButton = Build.Button(controlsGo, "MoveLeftButton").GetComponent<UISprite>();
        controls.moveRightButton = Build.Button(controlsGo, "MoveRightButton").GetComponent<UISprite>();
        controls.jumpButton = Build.Button(controlsGo, "JumpButton").GetComponent<UISprite>();
        editor.playerControls = controls;
        editor.PlayerHealthUI = Build.Go("PlayerHealth", ui).AddComponent<FSPlayerHealthUI>();
        editor.ItemSelectionHaloUI = SelectionHalo(ui, editor);
        editor.GameFeedbackPopupPrefab = Resources.Load<GameObject>("Prefabs/FSGameFeedbackPopup");
        Inventory(ui);

        // The studio facade gets no fooAddPanel, unlike the sandbox's facade.
        facade.codeEditor = codeEditor;
        facade.codeLibrary = codeLibrary;
        facade.processor = processor;
        facade.editorController = editor;
        facade.fooPanel = fooPanel;
    }

    /// <summary>"UI Root/FSLevelCleared": the three stars, and the edit and restart buttons under "PanelBG".</summary>
    static void LevelClearedCard(GameObject ui)
    {
        GameObject go = Build.Go("FSLevelCleared", ui);
        FSLevelClearedUI card = go.AddComponent<FSLevelClearedUI>();
        GameObject stars = Build.Go("StarPanel", go);
        // The array has three slots, so the loop makes Star0, Star1 and Star2, each showing the
        // "StarFull" sprite.
        card.Stars = new GameObject[3];
        for (int i = 0; i < card.Stars.Length; i++)
        {
            card.Stars[i] = Build.Sprite(stars, "Star" + i, "StarFull").gameObject;
        }
        GameObject panel = Build.Go("PanelBG", go);
        Build.Button(panel, "EditButton", card, "EditButtonCallback", "Edit");
        Build.Button(panel, "RestartButton", card, "RestartButtonCallback", "Restart");
    }

    /// <summary>
    /// The halo over the selected object: erase, paint, the rotate handle (turns while pressed),
    /// the scale slider and the grow handle (grows while held).
    /// </summary>
    static FSSelectionHaloUI SelectionHalo(GameObject ui, StudioEditorController editor)
    {
        GameObject go = Build.Go("SelectionHalo", ui);
        go.AddComponent<UIPanel>();
        FSSelectionHaloUI halo = go.AddComponent<FSSelectionHaloUI>();
        halo.studioEditorController = editor;
        // Only erase gets a click callback (OnErase). Paint is a plain sprite, and rotate gets its
        // behaviour from the FSSelectionHaloRotateUI added below, which is given the halo and the
        // halo's own transform.
        halo.eraseButton = Build.Button(go, "EraseButton", halo, "OnErase").GetComponent<UISprite>();
        halo.paintButton = Build.Sprite(go, "PaintButton");
        halo.rotateButton = Build.Button(go, "RotateButton").GetComponent<UISprite>();
        FSSelectionHaloRotateUI rotate = halo.rotateButton.gameObject.AddComponent<FSSelectionHaloRotateUI>();
        rotate.selectionHaloUI = halo;
        rotate.parentTransform = go.transform;
        GameObject slider = Build.Go("ScaleSlider", go);
        slider.AddComponent<BoxCollider>();
        halo.scaleScroller = slider.AddComponent<UISlider>();
        // The slider reports every change of its value to the halo's OnScale.
        halo.scaleScroller.onChange.Add(new EventDelegate(halo, "OnScale"));
        // The scale handle's component gets no fields set here.
        Build.Button(go, "ScaleButton").gameObject.AddComponent<FSSelectionHaloScaleUI>();
        return halo;
    }

    /// <summary>The drawer of owned items: a tab per category, the subcategory sections, the close button.</summary>
    static void Inventory(GameObject ui)
    {
        GameObject go = Build.Go("Inventory", ui);
        FSPlayerInventoryUI inventory = go.AddComponent<FSPlayerInventoryUI>();
        // The drawer is set to open on the Objects category.
        inventory.defaultCategory = ItemCategoryType.Objects;
        inventory.backgroundCharacters = Build.Sprite(go, "BackgroundCharacters");
        inventory.backgroundObjects = Build.Sprite(go, "BackgroundObjects");
        inventory.backgroundSettings = Build.Sprite(go, "BackgroundSettings");
        // The three category buttons are stored only as sprites; clicks reach the drawer through
        // the named On…Click methods. Close is wired but not stored.
        inventory.characterButton = Build.Button(go, "CharactersButton", inventory, "OnCharactersClick").GetComponent<UISprite>();
        inventory.objectsButton = Build.Button(go, "ObjectsButton", inventory, "OnObjectsClick").GetComponent<UISprite>();
        inventory.settingsButton = Build.Button(go, "SettingsButton", inventory, "OnSettingsClick").GetComponent<UISprite>();
        Build.Button(go, "CloseButton", inventory, "OnCloseButtonClick", "Close");
        GameObject sections = Build.Go("Subcategories", go);
        inventory.subcategoriesPanel = sections.AddComponent<UIPanel>();
        sections.AddComponent<UIScrollView>();
    }

    /// <summary>One section of the drawer: its icon, the grid of item tiles and the shop link.</summary>
    [Prefab("Studio/GUI/FSInventorySubcategoryUI")]
    static GameObject FSInventorySubcategoryUI()
    {
        GameObject go = Build.Go("FSInventorySubcategoryUI");
        FSPlayerInventorySubcategoryUI section = go.AddComponent<FSPlayerInventorySubcategoryUI>();
        section.subcategoryIcon = Build.Sprite(go, "Icon");
        section.grid = Build.Add<UIGrid>(go, "Grid");
        // Tiles in a section's grid are laid out on 100 by 100 cells.
        section.grid.cellWidth = 100f;
        section.grid.cellHeight = 100f;
        section.shopButton = Build.Button(go, "ShopButton", section, "OpenShop", "Shop");
        return go;
    }

    /// <summary>An item tile: a tap (or a drop on the grid) picks its prop for drawing.</summary>
    [Prefab("FSInventoryIcon")]
    static GameObject FSInventoryIcon()
    {
        GameObject go = Build.Go("FSInventoryIcon");
        go.AddComponent<UISprite>();
        // The tile's FSPropTileView receives the tap through OnButtonPress.
        Tappable(go, go.AddComponent<FSPropTileView>(), "OnButtonPress");
        return go;
    }

    [Prefab("Studio/GUI/PlayerHealthIconPrefab")]
    static GameObject PlayerHealthIcon()
    {
        GameObject go = Build.Go("PlayerHealthIcon");
        // The layer is looked up by name, so the project must define a layer called "NGUI".
        go.layer = LayerMask.NameToLayer("NGUI");
        go.AddComponent<UISprite>().spriteName = "FSHeartFull";
        return go;
    }

    [Prefab("FSProps/FSStar")]
    static GameObject FSStarProp()
    {
        // Collectables are trigger props on the "Prop" layer: the player passes through the star's
        // 0.8-unit box. The "Goal" tag marks the star, and its list of alternate prefabs is empty.
        GameObject go = FSProp("FSStar", CSScriptableType.FSStar, "Prop", true);
        go.tag = "Goal";
        go.AddComponent<FSStar>().AltPrefabs = new GameObject[0];
        return go;
    }

    [Prefab("FSProps/FSCoin")]
    static GameObject FSCoinProp()
    {
        GameObject go = FSProp("FSCoin", CSScriptableType.FSCoin, "Prop", true);
        go.AddComponent<FSCoin>();
        return go;
    }

    /// <summary>
    /// The solid props differ only in name and kind: each gets a full one-unit box on the
    /// "PropCollide" layer that bodies stand on.
    /// </summary>
    [Prefab("FSProps/FSBrick")] static GameObject FSBrick() { return FSProp("FSBrick", CSScriptableType.FSBrick, "PropCollide", false); }
    [Prefab("FSProps/FSBrownBrick")] static GameObject FSBrownBrick() { return FSProp("FSBrownBrick", CSScriptableType.FSBrownBrick, "PropCollide", false); }
    [Prefab("FSProps/FSWoodCrate")] static GameObject FSWoodCrate() { return FSProp("FSWoodCrate", CSScriptableType.FSWoodCrate, "PropCollide", false); }
    [Prefab("FSProps/FSMetalCrate")] static GameObject FSMetalCrate() { return FSProp("FSMetalCrate", CSScriptableType.FSMetalCrate, "PropCollide", false); }

    /// <summary>
    /// A studio prop: a one-unit box standing on its cell, a body that stays where it is put, the
    /// prop model (its kind), the platform view and controller, and its model as the first child.
    /// </summary>
    static GameObject FSProp(string name, CSScriptableType type, string layer, bool trigger)
    {
        GameObject go = Build.Go(name);
        go.layer = LayerMask.NameToLayer(layer);
        BoxCollider box = go.AddComponent<BoxCollider>();
        // The box is centred half a unit up, so it stands on the object's origin. A 0.8 trigger
        // box keeps that centre and so spans 0.1 to 0.9 in y.
        box.center = new Vector3(0f, 0.5f, 0f);
        box.size = trigger ? new Vector3(0.8f, 0.8f, 0.8f) : Vector3.one;
        box.isTrigger = trigger;
        box.material = Frictionless;
        Rigidbody body = go.AddComponent<Rigidbody>();
        // Kinematic and without gravity, the body stays wherever the editor places it, and physics
        // forces do not move it.
        body.isKinematic = true;
        body.useGravity = false;
        // The Model child is made before any component is added, so it is the first child under
        // the prop.
        Build.Go("Model", go);
        // One CSPropModel holds the prop's kind and is shared by the view and the controller, so
        // both read the same model.
        CSPropModel model = go.AddComponent<CSPropModel>();
        model.scriptableType = type;
        FSPlatformPropView view = go.AddComponent<FSPlatformPropView>();
        view.model = model;
        go.AddComponent<FSPlatformPropController>().model = model;
        return go;
    }
}
