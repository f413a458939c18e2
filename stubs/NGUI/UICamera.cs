// Stand-in for NGUI 3.x: UICamera, which delivers the host's taps, holds and drags as NGUI's event messages.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 lastPos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public GameObject last;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
        public bool dragStarted;
    }

    public static List<UICamera> list = new List<UICamera>();

    public static Camera currentCamera;
    public static GameObject fallThrough;
    public static MouseOrTouch currentTouch;
    public static GameObject hoveredObject;
    public static bool isDragging;

    public LayerMask eventReceiverMask = -1;
    public float touchClickThreshold = 40f;
    public float touchDragThreshold = 40f;

    static GameObject mSelected;
    static MouseOrTouch mHeld;
    const int DragSteps = 10;

    public static GameObject selectedObject
    {
        get { return mSelected ? mSelected : null; }
        set
        {
            if (mSelected == value)
            {
                return;
            }
            GameObject old = mSelected;
            mSelected = value;
            Notify(old, "OnSelect", false);
            Notify(mSelected, "OnSelect", true);
        }
    }

    public Camera cachedCamera
    {
        get { return GetComponent<Camera>(); }
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    // NGUI's notify: a message that needs no receiver, to an object active in the hierarchy.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go && go.activeInHierarchy)
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
    }

    // ---- host input ----

    /// <summary>A tap on the object (null: on nothing, which goes to fallThrough).</summary>
    public static void HostClick(GameObject go)
    {
        if (Press(go))
        {
            Release();
        }
    }

    /// <summary>Presses (true) or releases (false) the object, for holds; release clicks as NGUI does.</summary>
    public static void HostPress(GameObject go, bool pressed)
    {
        if (pressed)
        {
            Press(go);
        }
        else if (mHeld != null)
        {
            Release();
        }
    }

    /// <summary>
    /// Drags the first object (null: nothing, so fallThrough) and drops it on the second. Runs a few
    /// engine frames (EngineHost.Step) while it moves, so call it between frames.
    /// </summary>
    public static void HostDrag(GameObject from, GameObject to)
    {
        if (!Press(from))
        {
            return;
        }
        MouseOrTouch touch = mHeld;
        GameObject surface = Hit(to);
        if (!surface)
        {
            surface = Hit(null);
        }
        Vector2 start = touch.pos;
        Vector2 end = to ? ScreenPos(to, start) : PointerPos();
        EngineHost.Step();
        for (int i = 1; i <= DragSteps; i++)
        {
            currentTouch = touch;
            Vector2 p = Vector2.Lerp(start, end, (float)i / DragSteps);
            touch.lastPos = touch.pos;
            touch.pos = p;
            touch.delta = p - touch.lastPos;
            touch.totalDelta = p - start;
            touch.current = i == DragSteps ? surface : touch.pressed;
            EngineHost.SetMousePosition(new Vector3(p.x, p.y, 0f));
            if (!touch.dragStarted)
            {
                touch.dragStarted = true;
                isDragging = true;
                Notify(touch.dragged, "OnDragStart", null);
            }
            currentTouch = touch;
            Notify(touch.dragged, "OnDrag", touch.delta);
            if (i < DragSteps)
            {
                EngineHost.Step();
            }
        }
        hoveredObject = surface;
        Release();
    }

    // ---- the gesture ----

    static bool Press(GameObject go)
    {
        GameObject target = Hit(go);
        if (!target)
        {
            return false;
        }
        MouseOrTouch touch = new MouseOrTouch();
        currentCamera = CameraFor(target);
        touch.pos = go ? ScreenPos(target, Vector2.zero) : PointerPos();
        touch.lastPos = touch.pos;
        touch.current = target;
        touch.last = target;
        touch.pressed = target;
        touch.dragged = target;
        mHeld = touch;
        currentTouch = touch;
        hoveredObject = target;
        EngineHost.SetMousePosition(new Vector3(touch.pos.x, touch.pos.y, 0f));
        Notify(target, "OnPress", true);
        currentTouch = touch;
        selectedObject = target;
        return true;
    }

    static void Release()
    {
        MouseOrTouch touch = mHeld;
        mHeld = null;
        currentTouch = touch;
        if (touch.dragStarted)
        {
            Notify(touch.dragged, "OnDragEnd", null);
            isDragging = false;
        }
        currentTouch = touch;
        Notify(touch.pressed, "OnPress", false);
        currentTouch = touch;
        if (!touch.dragStarted && touch.pressed == touch.current)
        {
            Notify(touch.pressed, "OnClick", null);
        }
        else if (touch.dragStarted && touch.current)
        {
            Notify(touch.current, "OnDrop", touch.dragged);
        }
        currentTouch = touch;
    }

    // The object that receives the events: go itself when it can be hit (else a warning and null),
    // fallThrough for null.
    static GameObject Hit(GameObject go)
    {
        if (ReferenceEquals(go, null) || !go)
        {
            return fallThrough ? fallThrough : null;
        }
        Collider c = go.GetComponent<Collider>();
        string why = null;
        if (!go.activeInHierarchy)
        {
            why = "is not active";
        }
        else if (c == null)
        {
            why = "has no collider";
        }
        else if (!c.enabled)
        {
            why = "has its collider disabled";
        }
        if (why == null)
        {
            return go;
        }
        Debug.LogWarning("UICamera: " + go.name + " " + why + ", so it cannot be touched");
        return null;
    }

    // The camera whose events reach the object's layer (its culling mask and the UICamera's event
    // mask), the deepest first as NGUI raycasts; else the main camera.
    static Camera CameraFor(GameObject go)
    {
        int bit = 1 << go.layer;
        Camera best = null;
        foreach (UICamera uc in list)
        {
            Camera cam = uc ? uc.cachedCamera : null;
            if (cam && (cam.cullingMask & uc.eventReceiverMask & bit) != 0 && (best == null || cam.depth > best.depth))
            {
                best = cam;
            }
        }
        return best ? best : Camera.main;
    }

    // A touch on nothing happens where the host last put the mouse.
    static Vector2 PointerPos()
    {
        Vector3 m = Input.mousePosition;
        return new Vector2(m.x, m.y);
    }

    static Vector2 ScreenPos(GameObject go, Vector2 fallback)
    {
        if (!go)
        {
            return fallback;
        }
        Camera cam = CameraFor(go);
        Vector3 p = cam ? cam.WorldToScreenPoint(go.transform.position) : go.transform.position;
        return new Vector2(p.x, p.y);
    }
}
