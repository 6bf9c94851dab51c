// Stand-in for NGUI: UIPanel, UIRoot and UIAnchor.
using UnityEngine;

public class UIPanel : UIRect
{
}

// The UI's root: scales its tree so that one local unit is one pixel under the UI camera (size 1).
public class UIRoot : MonoBehaviour
{
    private void Awake()
    {
        transform.localScale = Vector3.one * (2f / Screen.height);
    }
}

public class UIAnchor : MonoBehaviour
{
    public Vector2 pixelOffset = Vector2.zero;
}
