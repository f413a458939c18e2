// The mission scenes (H-Mission): one setup for every mission, driven by its row in Missions.Table.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>A frictionless material for the ground and the characters, so a walk is not eaten by friction.</summary>
    public static readonly PhysicMaterial Frictionless = new PhysicMaterial("Frictionless") { dynamicFriction = 0f, staticFriction = 0f };

    [Scene("Level1.1", "Level1.2")]
    static void Mission()
    {
        MissionRow row = Missions.Table[Application.loadedLevelName];

        Build.GameState();
        GameObject ui = Build.UIRoot();
        MissionFacade facade = Facade<MissionFacade>("MissionFacade");

        MissionCamera();

        // The scene controller first: the processor, the editor and the scriptables find it started.
        GameObject sceneGo = Build.Go("Scene");
        CSSceneController scene = (CSSceneController)sceneGo.AddComponent(row.Level);
        SetInspector(scene, row);
        foreach (Placed p in row.Characters)
        {
            Place(p, sceneGo);
        }
        foreach (Placed p in row.Props)
        {
            Place(p, null);
        }
        if (row.Star.HasValue)
        {
            Place(new Placed("Props/Star", "Star", row.Star.Value.x, row.Star.Value.y), null);
        }
        GameObject ground = Build.Go("Ground");
        BoxCollider groundBox = ground.AddComponent<BoxCollider>();
        groundBox.center = new Vector3((row.GroundFrom + row.GroundTo) * 0.5f, -0.5f, 0f);
        groundBox.size = new Vector3(row.GroundTo - row.GroundFrom, 1f, 4f);
        groundBox.material = Frictionless;

        CSProcessor processor = Build.Go("Processor").AddComponent<CSProcessor>();
        CSMissionController missionController = Build.Go("MissionController").AddComponent<CSMissionController>();
        CSEditorController editor = (CSEditorController)Build.Go("EditorController").AddComponent(row.Editor);

        // The UI: tutorial panel, fall-through touches, the Foo panel, the code editor and library, the card.
        Build.Add<UIPanel>(ui, "TutorialPanel");
        GameObject fallThrough = Build.Go("FallThrough", ui);
        fallThrough.AddComponent<BoxCollider>();
        fallThrough.AddComponent<CSTouchControl>();
        GameObject fooPanelGo = Build.Go("FooPanel", ui);
        CSFooPanelUI fooPanel = fooPanelGo.AddComponent<CSFooPanelUI>();
        Build.Go("FooButton", fooPanelGo);
        CSCodeEditorUI codeEditor = Child(ui, "Prefabs/CodeEditor", "CodeEditor").GetComponent<CSCodeEditorUI>();
        CSCodeLibraryUI codeLibrary = Child(ui, "Prefabs/CodeLibrary", "CodeLibrary").GetComponent<CSCodeLibraryUI>();
        Child(ui, "Prefabs/LevelCleared", "LevelCleared").SetActive(false);

        // The HUD buttons, wired in the inspector to the editor controller and the code editor.
        GameObject hud = Build.Go("HUD", ui);
        Build.Button(hud, "PlayButton", editor, "ResetAndPlay", "Play");
        Build.Button(hud, "ResetButton", editor, "PauseAndReset", "Reset");
        Build.Button(hud, "ReloadButton", editor, "Reload", "Reload");
        Build.Button(hud, "ExitButton", editor, "ExitLevel", "Exit");
        Build.Button(hud, "RemoveButton", codeEditor, "RemoveScriptableCallback", "Remove");

        facade.missionController = missionController;
        facade.codeEditor = codeEditor;
        facade.codeLibrary = codeLibrary;
        facade.processor = processor;
        facade.editorController = editor;
        facade.fooPanel = fooPanel;
        if (row.Wire != null)
        {
            row.Wire(scene);
        }
    }

    /// <summary>The scene controller's serialized whitelists, set as the inspector does.</summary>
    static void SetInspector(CSSceneController scene, MissionRow row)
    {
        Set(scene, "allowedEvents", new List<CSEventType>(row.Events));
        Set(scene, "allowedCommands", new List<CSCommandType>(row.Commands));
        Set(scene, "allowedParameters", row.Parameters);
        Set(scene, "allowedConditionalCategories", new List<CSConditionalCategoryType>(row.ConditionalCategories));
        Set(scene, "allowedCommandsPerEvent", row.CommandsPerEvent);
        Set(scene, "indentsPerEvent", row.IndentsPerEvent);
        Set(scene, "loopAllowed", row.Loop);
        Set(scene, "conditionalAllowed", row.Conditional);
        scene.startOnEvent = row.StartOnEvent;
        scene.scrollToEvent = row.ScrollToEvent;
    }

    /// <summary>The camera: "CameraParent" on the play plane follows the selection, the camera sits back.</summary>
    static void MissionCamera()
    {
        GameObject cameraParent = Build.Go("CameraParent");
        cameraParent.transform.position = new Vector3(0f, 1f, 0f);
        cameraParent.AddComponent<CenterOnSelected>();
        cameraParent.AddComponent<SpringPosition>().enabled = false;
        Camera camera = Build.MainCamera(cameraParent);
        camera.transform.localPosition = new Vector3(0f, 1f, -10f);
        camera.gameObject.AddComponent<CameraFSM>();
        camera.gameObject.AddComponent<UICamera>();
    }

    /// <summary>Sets a serialized field, public or private, as the inspector does.</summary>
    static void Set(object target, string field, object value)
    {
        System.Type type = target.GetType();
        while (type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly) == null)
        {
            type = type.BaseType;
        }
        type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly).SetValue(target, value);
    }

    /// <summary>A prefab instance under the parent (or at the root), named and placed.</summary>
    static GameObject Place(Placed p, GameObject parent)
    {
        GameObject go = (GameObject)Object.Instantiate(Resources.Load<GameObject>(p.Prefab));
        go.name = p.Name;
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        go.transform.position = p.Position;
        return go;
    }

    /// <summary>A prefab instance under a UI parent, with the name the scene gave it.</summary>
    static GameObject Child(GameObject parent, string prefab, string name)
    {
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>(prefab));
        go.name = name;
        return go;
    }
}
