// Stand-in for the NGUI widget library: a panel, the clip region its widgets show in. The region
// is centred at (x, y) with size (z, w) in the panel's local space; a panel that does not clip
// covers the screen.
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField]
    private float mAlpha = 1f;

    public bool clipping;

    public Vector4 baseClipRegion;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public Vector4 finalClipRegion
    {
        get { return clipping ? baseClipRegion : new Vector4(0f, 0f, Screen.width, Screen.height); }
    }

    /// <summary>
    /// The clip region's corners in world space: bottom-left, top-left, top-right, bottom-right.
    /// </summary>
    public Vector3[] worldCorners
    {
        get
        {
            Vector4 r = finalClipRegion;
            float x0 = r.x - r.z * 0.5f, x1 = r.x + r.z * 0.5f;
            float y0 = r.y - r.w * 0.5f, y1 = r.y + r.w * 0.5f;
            return new Vector3[]
            {
                transform.TransformPoint(new Vector3(x0, y0, 0f)),
                transform.TransformPoint(new Vector3(x0, y1, 0f)),
                transform.TransformPoint(new Vector3(x1, y1, 0f)),
                transform.TransformPoint(new Vector3(x1, y0, 0f))
            };
        }
    }

    /// <summary>
    /// Whether a world position lies inside the clip region.
    /// </summary>
    public bool IsVisible(Vector3 worldPos)
    {
        if (mAlpha < 0.001f)
        {
            return false;
        }
        Vector4 r = finalClipRegion;
        Vector3 local = transform.InverseTransformPoint(worldPos);
        return Mathf.Abs(local.x - r.x) <= r.z * 0.5f && Mathf.Abs(local.y - r.y) <= r.w * 0.5f;
    }
}
