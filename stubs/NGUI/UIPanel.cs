// Stand-in for NGUI: UIPanel, UIRoot and UIAnchor (state only).
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField] private int _depth;

    public int depth
    {
        get { return _depth; }
        set { _depth = value; }
    }
}

// The UI's root; its size is the screen's (Screen.width x Screen.height).
public class UIRoot : MonoBehaviour
{
}

public class UIAnchor : MonoBehaviour
{
    public Vector2 pixelOffset = Vector2.zero;
}
