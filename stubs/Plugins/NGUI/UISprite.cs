// Stand-in for the NGUI widget library: a sprite from an atlas, named, sliced and filled.
using UnityEngine;

public class UISprite : UIWidget
{
    public string spriteName;

    [SerializeField]
    private float mFillAmount = 1f;

    [SerializeField]
    private Vector4 mBorder = Vector4.zero;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    public override Vector4 border
    {
        get { return mBorder; }
        set { mBorder = value; }
    }
}
