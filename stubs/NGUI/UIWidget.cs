// Stand-in for NGUI: UIWidget, UISprite and UILabel (state only, nothing is drawn).
using UnityEngine;

public class UIWidget : UIRect
{
    [SerializeField] private Color _color = Color.white;
    [SerializeField] private int _width = 100;
    [SerializeField] private int _height = 100;
    [SerializeField] private int _depth;

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public override float alpha
    {
        get { return _color.a; }
        set { _color.a = value; }
    }

    /// <summary>
    /// Here any width is accepted, but NGUI's setter raises a width below the widget's minimum
    /// width up to that minimum.
    /// </summary>
    public int width
    {
        get { return _width; }
        set { _width = value; }
    }

    public int height
    {
        get { return _height; }
        set { _height = value; }
    }

    public int depth
    {
        get { return _depth; }
        set { _depth = value; }
    }

    /// <summary>
    /// This body is empty, but NGUI's widget rounds its local position to whole pixels.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
    }
}

public class UISprite : UIWidget
{
    [SerializeField] private UIAtlas _atlas;
    [SerializeField] private string _spriteName = "";
    [SerializeField] private float _fillAmount = 1f;

    public UIAtlas atlas
    {
        get { return _atlas; }
        set { _atlas = value; }
    }

    public string spriteName
    {
        get { return _spriteName; }
        set { _spriteName = value; }
    }

    public float fillAmount
    {
        get { return _fillAmount; }
        set { _fillAmount = Mathf.Clamp01(value); }
    }

    public override void MakePixelPerfect()
    {
        var data = _atlas != null ? _atlas.GetSprite(_spriteName) : null;
        if (data != null)
        {
            width = data.width;
            height = data.height;
        }
    }
}

public class UILabel : UIWidget
{
    [SerializeField] private string _text = "";

    public string text
    {
        get { return _text; }
        set { _text = value; }
    }
}
