// Stand-in for the NGUI widget library: a widget, a rectangle of the UI centred on its transform,
// holding its size, colour and alpha. Nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
    [SerializeField]
    protected Color mColor = Color.white;

    [SerializeField]
    protected int mWidth = 100;

    [SerializeField]
    protected int mHeight = 100;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = Mathf.Max(2, value); }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = Mathf.Max(2, value); }
    }

    /// <summary>
    /// Whether the widget shows, as last worked out from its alpha and its panel.
    /// </summary>
    public bool isVisible { get; private set; } = true;

    /// <summary>
    /// Records whether the widget shows; true when that changed.
    /// </summary>
    public bool UpdateVisibility(bool visibleByAlpha, bool visibleByPanel)
    {
        bool visible = visibleByAlpha && visibleByPanel;
        if (isVisible == visible)
        {
            return false;
        }
        isVisible = visible;
        return true;
    }

    /// <summary>
    /// Puts the widget on whole pixels.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 position = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(position.x), Mathf.Round(position.y), Mathf.Round(position.z));
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    /// <summary>
    /// The drawn rectangle in local coordinates: left, bottom, right, top.
    /// </summary>
    public virtual Vector4 drawingDimensions
    {
        get { return new Vector4(-mWidth * 0.5f, -mHeight * 0.5f, mWidth * 0.5f, mHeight * 0.5f); }
    }

    /// <summary>
    /// The sliced border: left, bottom, right, top. Plain widgets have none.
    /// </summary>
    public virtual Vector4 border
    {
        get { return Vector4.zero; }
        set { }
    }
}
