// The sandbox scenes (H-Sandbox): free play with the Foos the player owns, placed from the Foo panel,
// programmed with the shared code editor and library, bought with coins in the add panel.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Each sandbox scene's controller class; the snowy castle is the castle's alternate art.</summary>
    static readonly Dictionary<string, Type> SandboxLevels = new Dictionary<string, Type>
    {
        ["MainStreet"] = typeof(SandboxMainStreet),
        ["ConstructionSite"] = typeof(SandboxConstruction),
        ["NinjaCastle"] = typeof(SandboxBase),
        ["NinjaCastleSnow"] = typeof(SandboxBase),
        ["CentralPark"] = typeof(SandboxIceCreamShop),
    };

    [Scene("MainStreet", "ConstructionSite", "NinjaCastle", "NinjaCastleSnow", "CentralPark")]
    static void Sandbox()
    {
        Build.GameState();
        GameObject ui = Build.UIRoot();
        CSFacade facade = Facade<CSFacade>("Facade");

        MissionCamera();

        // The editor before the scene controller: SandboxBase.Awake finds it and sets its sandbox flags.
        CSEditorController editor = Build.Go("EditorController").AddComponent<CSEditorController>();
        CSProcessor processor = Build.Go("Processor").AddComponent<CSProcessor>();
        Build.Go("Scene").AddComponent(SandboxLevels[Application.loadedLevelName]);

        // The ground's top is at y = 0; its origin lies below, where a Foo dragged onto it goes down.
        GameObject ground = Build.Go("Ground");
        ground.transform.position = new Vector3(0f, -5f, 0f);
        BoxCollider groundBox = ground.AddComponent<BoxCollider>();
        groundBox.center = new Vector3(0f, 4.5f, 0f);
        groundBox.size = new Vector3(40f, 1f, 4f);
        groundBox.material = Frictionless;

        // The scenery that reacts: comets where a touch falls through, lightning at the far end,
        // balloons where the player taps; on the building site, a truck whose barrels fly off the far end.
        GameObject comets = Build.Go("CometSpawner");
        comets.transform.position = new Vector3(-6f, 3f, 0f);
        comets.AddComponent<CSCometSpawner>();
        Place(new Placed("Prefabs/LightningSpawner", "LightningSpawner", 18f), null);
        Place(new Placed("Prefabs/BalloonSpawner", "BalloonSpawner", -10f), null);
        if (Application.loadedLevelName == "ConstructionSite")
        {
            Place(new Placed("Prefabs/BarrelSpawner", "BarrelSpawner", -18f), null);
        }

        GameObject fallThrough = Build.Go("FallThrough", ui);
        fallThrough.AddComponent<BoxCollider>();
        fallThrough.AddComponent<CSTouchControl>();
        CSCodeEditorUI codeEditor = Child(ui, "Prefabs/CodeEditor", "CodeEditor").GetComponent<CSCodeEditorUI>();
        CSCodeLibraryUI codeLibrary = Child(ui, "Prefabs/CodeLibrary", "CodeLibrary").GetComponent<CSCodeLibraryUI>();

        // The HUD: Play and Pause without a reset, since a reset removes every Foo placed since the
        // scene started (they were not there at its checkpoint); Reload starts the sandbox afresh.
        GameObject hud = Build.Go("HUD", ui);
        Build.Button(hud, "PlayButton", editor, "Play", "Play");
        Build.Button(hud, "PauseButton", editor, "Pause", "Pause");
        Build.Button(hud, "ReloadButton", editor, "Reload", "Reload");
        Build.Button(hud, "ExitButton", editor, "ExitLevel", "Exit");
        Build.Button(hud, "RemoveButton", codeEditor, "RemoveScriptableCallback", "Remove");
        GameObject coins = Build.Go("CoinCounter", hud);
        Build.Label(coins, "Label");
        coins.AddComponent<CSCoinCollectionListener>();

        facade.codeEditor = codeEditor;
        facade.codeLibrary = codeLibrary;
        facade.processor = processor;
        facade.editorController = editor;
        facade.fooPanel = FooPanel(ui);
        facade.fooAddPanel = FooAddPanel(ui);
    }

    /// <summary>
    /// The Foo panel: its "FooButton" (shown by the sandbox) opens it; its grid holds a template
    /// per kind of Foo in the inventory, each with its add button and its lock.
    /// </summary>
    static CSFooPanelUI FooPanel(GameObject ui)
    {
        GameObject go = Build.Go("FooPanel", ui);
        go.AddComponent<BoxCollider>();
        CSFooPanelUI panel = go.AddComponent<CSFooPanelUI>();
        Build.Button(go, "FooButton", panel, "ToggleOpen", "Foos").gameObject.SetActive(false);
        GameObject grid = Build.Go("Grid", go);
        grid.AddComponent<CSFooUITemplateGrid>();
        int kinds = CSFacade.inventoryController.GetFooTypes.Count;
        for (int i = 1; i <= kinds; i++)
        {
            GameObject template = Build.Go("Template" + i, grid);
            template.transform.localPosition = new Vector3(i * 100f, 0f, 0f);
            template.AddComponent<BoxCollider>().size = new Vector3(90f, 90f, 1f);
            template.AddComponent<UISprite>();
            template.AddComponent<CSFooTemplateUI>();
            CSFooAddBtn add = Build.Button(template, "AddButton", null, null, "+").gameObject.AddComponent<CSFooAddBtn>();
            add.GetComponent<UIButton>().onClick.Add(new EventDelegate(add, "AddPressed"));
            CSFooLockBtn locked = Build.Button(template, "LockButton").gameObject.AddComponent<CSFooLockBtn>();
            locked.GetComponent<UIButton>().onClick.Add(new EventDelegate(locked, "LockPressed"));
            locked.StarsToUnlockLabel = Build.Label(locked.gameObject, "StarsLabel");
        }
        return panel;
    }

    /// <summary>The popup that buys another Foo of a kind: price, owned and maximum, buy and cancel.</summary>
    static CSFooAddPanel FooAddPanel(GameObject ui)
    {
        GameObject go = Build.Go("FooAddPanel", ui);
        CSFooAddPanel panel = go.AddComponent<CSFooAddPanel>();
        panel.coinCost = Build.Label(go, "CoinCost");
        panel.ownAndMax = Build.Label(go, "OwnAndMax");
        panel.foo = Build.Sprite(go, "Foo");
        panel.buyBtn = Build.Button(go, "BuyButton", panel, "BuyPressed", "Buy");
        Build.Button(go, "CancelButton", panel, "CancelPressed", "Cancel");
        go.SetActive(false);
        return panel;
    }
}
