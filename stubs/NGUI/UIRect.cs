// Stand-in for NGUI: UIRect, the anchored base of widgets and panels.
using System;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    [Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint()
        {
        }

        public AnchorPoint(float relative)
        {
            this.relative = relative;
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    [SerializeField] private float _alpha = 1f;

    public virtual float alpha
    {
        get { return _alpha; }
        set { _alpha = value; }
    }

    public void ResetAnchors()
    {
        EnsureAnchors();
    }

    /// <summary>
    /// Here this only sets a widget's width and height from the target sizes and leaves its
    /// position alone. NGUI's anchoring also moves the rect so that its edges line up with the
    /// target's edges.
    /// </summary>
    public void UpdateAnchors()
    {
        EnsureAnchors();
        var widget = this as UIWidget;
        if (widget == null)
        {
            return;
        }

        float left, right, bottom, top;
        if (Edge(leftAnchor, true, out left) && Edge(rightAnchor, true, out right))
        {
            widget.width = Mathf.RoundToInt(right - left);
        }
        if (Edge(bottomAnchor, false, out bottom) && Edge(topAnchor, false, out top))
        {
            widget.height = Mathf.RoundToInt(top - bottom);
        }
    }

    private void EnsureAnchors()
    {
        if (leftAnchor == null) leftAnchor = new AnchorPoint(0f);
        if (rightAnchor == null) rightAnchor = new AnchorPoint(1f);
        if (bottomAnchor == null) bottomAnchor = new AnchorPoint(0f);
        if (topAnchor == null) topAnchor = new AnchorPoint(1f);
    }

    private static bool Edge(AnchorPoint anchor, bool horizontal, out float edge)
    {
        edge = 0f;
        Vector2 size;
        if (anchor.target == null || !TargetSize(anchor.target, out size))
        {
            return false;
        }
        edge = anchor.relative * (horizontal ? size.x : size.y) + anchor.absolute;
        return true;
    }

    private static bool TargetSize(Transform target, out Vector2 size)
    {
        var widget = target.GetComponent<UIWidget>();
        if (widget != null)
        {
            size = new Vector2(widget.width, widget.height);
            return true;
        }
        if (target.GetComponent<UIPanel>() != null || target.GetComponent<UIRoot>() != null)
        {
            size = new Vector2(Screen.width, Screen.height);
            return true;
        }
        size = Vector2.zero;
        return false;
    }
}
