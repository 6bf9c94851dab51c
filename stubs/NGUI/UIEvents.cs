// Stand-in for NGUI: UICamera (touch state and the host's click/press/drag entry points),
// UIEventListener and UIDragDropItem.
using System;
using UnityEngine;

/// <summary>
/// Click, Press, Drag and DragDrop are host entry points that NGUI's UICamera lacks: each
/// synchronously sends NGUI-style messages to an active object, starting a fresh currentTouch on a
/// new press and setting the static touch state that handlers read.
/// </summary>
public class UICamera : MonoBehaviour
{
    public enum ClickNotification
    {
        None,
        Always,
        BasedOnDelta,
    }

    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public ClickNotification clickNotification = ClickNotification.Always;
        public GameObject current;
        public GameObject pressed;
    }

    public static int currentTouchID = -1;
    public static MouseOrTouch currentTouch = new MouseOrTouch();
    public static Camera currentCamera;
    public static Vector3 lastWorldPosition;
    public static GameObject hoveredObject;

    // The camera of the first UICamera in the scene, else Camera.main.
    public static Camera mainCamera
    {
        get
        {
            var ui = FindObjectOfType<UICamera>();
            var cam = ui != null ? ui.GetComponent<Camera>() : null;
            return cam != null ? cam : Camera.main;
        }
    }

    // A tap: press, release, then OnClick unless a handler set clickNotification to None.
    public static bool Click(GameObject go)
    {
        if (!NGUITools.GetActive(go))
        {
            return false;
        }
        Press(go, true);
        Press(go, false);
        if (currentTouch.clickNotification != ClickNotification.None)
        {
            Send(go, "OnClick", null);
        }
        return true;
    }

    public static bool Press(GameObject go, bool pressed)
    {
        if (!NGUITools.GetActive(go))
        {
            return false;
        }
        if (pressed)
        {
            BeginTouch(go);
        }
        Send(go, "OnPress", pressed);
        if (!pressed)
        {
            currentTouch.pressed = null;
        }
        return true;
    }

    public static bool Drag(GameObject go, Vector2 delta)
    {
        if (!NGUITools.GetActive(go))
        {
            return false;
        }
        if (currentTouch.pressed != go)
        {
            BeginTouch(go);
        }
        currentTouch.delta = delta;
        currentTouch.pos += delta;
        Send(go, "OnDrag", delta);
        return true;
    }

    // Press on from, drag start, one drag to to's screen point, drag end over to, release (no click).
    public static bool DragDrop(GameObject from, GameObject to)
    {
        if (!NGUITools.GetActive(from))
        {
            return false;
        }
        Press(from, true);
        Send(from, "OnDragStart", null);
        Vector2 delta = to != null ? ScreenPoint(to) - currentTouch.pos : Vector2.zero;
        currentTouch.delta = delta;
        currentTouch.pos += delta;
        Send(from, "OnDrag", delta);
        hoveredObject = to;
        currentTouch.current = to;
        Send(from, "OnDragEnd", null);
        Send(from, "OnPress", false);
        currentTouch.pressed = null;
        return true;
    }

    private static void BeginTouch(GameObject go)
    {
        currentCamera = mainCamera;
        currentTouch = new MouseOrTouch
        {
            pos = ScreenPoint(go),
            current = go,
            pressed = go,
        };
        hoveredObject = go;
    }

    private static Vector2 ScreenPoint(GameObject go)
    {
        var cam = mainCamera;
        Vector3 world = go.transform.position;
        return cam != null ? cam.WorldToScreenPoint(world) : world;
    }

    private static void Send(GameObject go, string message, object value)
    {
        if (!NGUITools.GetActive(go))
        {
            return;
        }
        // Always -1, which NGUI uses for the left mouse button, so every event here looks like it
        // came from a left click.
        currentTouchID = -1;
        currentCamera = mainCamera;
        lastWorldPosition = go.transform.position;
        go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>
/// Only click, press and drag delegates exist here, unlike NGUI's fuller UIEventListener.
/// </summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    [NonSerialized] public VoidDelegate onClick;
    [NonSerialized] public BoolDelegate onPress;
    [NonSerialized] public VectorDelegate onDrag;

    public static UIEventListener Get(GameObject go)
    {
        var listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    private void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    private void OnPress(bool isPressed)
    {
        if (onPress != null) onPress(gameObject, isPressed);
    }

    private void OnDrag(Vector2 delta)
    {
        if (onDrag != null) onDrag(gameObject, delta);
    }
}

public class UIDragDropItem : MonoBehaviour
{
    /// <summary>
    /// Never read here: a drag starts on the OnDragStart message alone, whereas NGUI waits this
    /// long after a press before dragging.
    /// </summary>
    public float pressAndHoldDelay;

    private bool _dragging;

    protected virtual void Start()
    {
    }

    protected virtual void OnDragStart()
    {
        if (!enabled)
        {
            return;
        }
        _dragging = true;
        OnDragDropStart();
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (_dragging)
        {
            OnDragDropMove(delta);
        }
    }

    protected virtual void OnDragEnd()
    {
        if (!_dragging)
        {
            return;
        }
        _dragging = false;
        OnDragDropRelease(UICamera.hoveredObject);
    }

    protected virtual void OnDragDropStart()
    {
    }

    protected virtual void OnDragDropMove(Vector2 delta)
    {
    }

    protected virtual void OnDragDropRelease(GameObject surface)
    {
    }
}
