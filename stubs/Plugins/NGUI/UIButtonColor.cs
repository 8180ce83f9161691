// Stand-in for the NGUI widget library: the state a button shows (normal, hovered, pressed,
// disabled).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled
    }

    protected State mState = State.Normal;

    public State state
    {
        get { return mState; }
    }

    public virtual void SetState(State state, bool instant)
    {
        mState = state;
    }
}
