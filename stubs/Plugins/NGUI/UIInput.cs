// Stand-in for the NGUI widget library: a text input field. Selecting it (the OnSelect message,
// UICamera.selectedObject or isSelected) makes it the one UIInput.selection; typed text goes
// through onValidate character by character (see UIStandIn.Type); Submit runs onSubmit with
// UIInput.current set to it, as the selected field does when the player presses Return (or the
// keypad's Enter); a changed value runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public delegate char OnValidate(string text, int charIndex, char addedChar);

    public static UIInput current;

    public static UIInput selection;

    public UILabel label;

    public OnValidate onValidate;

    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    protected string mValue = string.Empty;

    public string value
    {
        get { return mValue; }
        set
        {
            value = value ?? string.Empty;
            if (mValue == value)
            {
                return;
            }
            mValue = value;
            if (label != null)
            {
                label.text = value;
            }
            Notify(onChange);
        }
    }

    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (!value)
            {
                if (isSelected)
                {
                    UICamera.selectedObject = null;
                }
            }
            else
            {
                UICamera.selectedObject = gameObject;
            }
        }
    }

    /// <summary>
    /// Types the text at the end of the value; each character passes onValidate first, which may
    /// change it or refuse it (by returning '\0').
    /// </summary>
    public void Insert(string text)
    {
        string result = mValue;
        foreach (char typed in text)
        {
            char ch = typed;
            if (onValidate != null)
            {
                ch = onValidate(result, result.Length, ch);
            }
            if (ch != '\0')
            {
                result += ch;
            }
        }
        value = result;
    }

    public void Submit()
    {
        Notify(onSubmit);
    }

    protected virtual void Update()
    {
        if (isSelected && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)))
        {
            Submit();
        }
    }

    protected virtual void OnSelect(bool isSelected)
    {
        if (isSelected)
        {
            selection = this;
        }
        else if (selection == this)
        {
            selection = null;
        }
    }

    private void Notify(List<EventDelegate> list)
    {
        if (current != null)
        {
            return;
        }
        current = this;
        try
        {
            EventDelegate.Execute(list);
        }
        finally
        {
            current = null;
        }
    }
}
