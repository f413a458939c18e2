// Helpers that the scene setups and prefabs use to make objects, widgets and inspector-wired buttons.
using UnityEngine;

public static class Build
{
    /// <summary>The UI lives far from the play area, so its colliders never touch the game's bodies.</summary>
    static readonly Vector3 UIPlace = new Vector3(0f, 0f, -10000f);

    public static GameObject Go(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
            go.layer = parent.layer;
        }
        return go;
    }

    public static T Add<T>(GameObject parent, string name) where T : Component
    {
        return Go(name, parent).AddComponent<T>();
    }

    /// <summary>"UI Root" with its "UICamera" child, on the NGUI layer.</summary>
    public static GameObject UIRoot()
    {
        GameObject root = Go("UI Root");
        root.layer = LayerMask.NameToLayer("NGUI");
        root.transform.position = UIPlace;
        root.AddComponent<UIRoot>();
        GameObject cam = Go("UICamera", root);
        Camera camera = cam.AddComponent<Camera>();
        camera.orthographic = true;
        camera.cullingMask = (1 << LayerMask.NameToLayer("NGUI")) | (1 << LayerMask.NameToLayer("NGUIPopup"));
        camera.depth = 1;
        cam.AddComponent<UICamera>().eventReceiverMask = camera.cullingMask;
        return root;
    }

    /// <summary>The object named and tagged GameStateController, with the router and the fade.</summary>
    public static CSGameStateController GameState()
    {
        GameObject go = Go("GameStateController");
        go.tag = "GameStateController";
        CSGameStateController state = go.AddComponent<CSGameStateController>();
        go.AddComponent<CSLevelFade>();
        state.WaitingPrefab = Resources.Load<GameObject>("Prefabs/WaitingPrefab");
        state.PopupPrefab = Resources.Load<GameObject>("Prefabs/PopupPrefab");
        return state;
    }

    public static Camera MainCamera(GameObject parent = null)
    {
        GameObject go = Go("Main Camera", parent);
        go.tag = "MainCamera";
        Camera camera = go.AddComponent<Camera>();
        camera.cullingMask = ~((1 << LayerMask.NameToLayer("NGUI")) | (1 << LayerMask.NameToLayer("NGUIPopup")));
        go.AddComponent<AudioSource>();
        return camera;
    }

    public static UILabel Label(GameObject parent, string name, string text = "")
    {
        UILabel label = Add<UILabel>(parent, name);
        label.text = text;
        return label;
    }

    public static UISprite Sprite(GameObject parent, string name, string spriteName = null)
    {
        UISprite sprite = Add<UISprite>(parent, name);
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>A button as the scenes wire them in the inspector: its onClick calls target.method.</summary>
    public static UIButton Button(GameObject parent, string name, MonoBehaviour target = null, string method = null, string text = null)
    {
        GameObject go = Go(name, parent);
        go.AddComponent<BoxCollider>().size = new Vector3(100f, 40f, 1f);
        go.AddComponent<UISprite>();
        UIButton button = go.AddComponent<UIButton>();
        if (target != null)
        {
            button.onClick.Add(new EventDelegate(target, method));
        }
        if (text != null)
        {
            Label(go, "Label", text);
        }
        return button;
    }

    /// <summary>A button that sends a message by name (NGUI's UIButtonMessage), which reaches private methods too.</summary>
    public static UIButton MessageButton(GameObject parent, string name, GameObject target, string function, string text = null)
    {
        UIButton button = Button(parent, name, null, null, text);
        UIButtonMessage message = button.gameObject.AddComponent<UIButtonMessage>();
        message.target = target;
        message.functionName = function;
        return button;
    }

    public static UIInput Input(GameObject parent, string name)
    {
        GameObject go = Go(name, parent);
        go.AddComponent<BoxCollider>();
        UIInput input = go.AddComponent<UIInput>();
        input.label = Label(go, "Label");
        return input;
    }

    /// <summary>A popup prefab's base: the object, its AudioSource and its "Panel" child.</summary>
    public static GameObject Popup<T>(string name, out T popup, out GameObject panel) where T : Component
    {
        GameObject go = Go(name);
        go.AddComponent<AudioSource>();
        popup = go.AddComponent<T>();
        panel = Go("Panel", go);
        return go;
    }
}
