// Stand-in for the NGUI widget library: a button. A click (the OnClick message, see UIStandIn)
// on an enabled button runs its onClick list with UIButton.current set to it.
using System.Collections.Generic;

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    public bool isEnabled
    {
        get { return enabled && mState != State.Disabled; }
        set
        {
            if (isEnabled != value)
            {
                SetState(value ? State.Normal : State.Disabled, false);
            }
        }
    }

    protected virtual void OnClick()
    {
        if (current != null || !isEnabled)
        {
            return;
        }
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = null;
        }
    }
}
