// Stand-in for the NGUI widget library: a checkbox or radio button. Toggles of the same non-zero
// group are radio buttons: turning one on turns the others off. A click flips it (a radio button
// that is on stays on). A changed value runs onChange with UIToggle.current set to it.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    private static readonly List<UIToggle> _all = new List<UIToggle>();

    public static UIToggle current;

    public int group;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    private bool mIsActive;

    public UIToggle()
    {
        lock (_all)
        {
            _all.Add(this);
        }
    }

    public bool value
    {
        get { return mIsActive; }
        set
        {
            if (mIsActive == value)
            {
                return;
            }
            mIsActive = value;
            if (value && group != 0)
            {
                foreach (UIToggle other in GroupOf(group))
                {
                    if (other != this)
                    {
                        other.value = false;
                    }
                }
            }
            UIToggle previous = current;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = previous;
            }
        }
    }

    /// <summary>
    /// The toggle that is on in the group, or null.
    /// </summary>
    public static UIToggle GetActiveToggle(int group)
    {
        foreach (UIToggle toggle in GroupOf(group))
        {
            if (toggle.mIsActive)
            {
                return toggle;
            }
        }
        return null;
    }

    private static List<UIToggle> GroupOf(int group)
    {
        List<UIToggle> members = new List<UIToggle>();
        lock (_all)
        {
            _all.RemoveAll(delegate (UIToggle t) { return t == null; });
            foreach (UIToggle toggle in _all)
            {
                if (toggle.group == group)
                {
                    members.Add(toggle);
                }
            }
        }
        return members;
    }

    private void OnClick()
    {
        if (enabled && !(group != 0 && mIsActive))
        {
            value = !mIsActive;
        }
    }
}
