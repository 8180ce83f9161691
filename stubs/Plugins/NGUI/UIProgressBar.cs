// Stand-in for the NGUI widget library: a progress bar, a value from 0 to 1 shown by its
// foreground widget. A changed value runs onChange with UIProgressBar.current set to the bar.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;

    public UIWidget foregroundWidget;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    protected float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float clamped = Mathf.Clamp01(value);
            if (mValue == clamped)
            {
                return;
            }
            mValue = clamped;
            ForceUpdate();
            if (current == null)
            {
                current = this;
                try
                {
                    EventDelegate.Execute(onChange);
                }
                finally
                {
                    current = null;
                }
            }
        }
    }

    /// <summary>
    /// Shows the value on the foreground: a sprite's fill amount.
    /// </summary>
    public virtual void ForceUpdate()
    {
        UISprite sprite = foregroundWidget as UISprite;
        if (sprite != null)
        {
            sprite.fillAmount = mValue;
        }
    }
}
