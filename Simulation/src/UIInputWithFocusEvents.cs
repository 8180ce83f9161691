/*
 * Extends the NGUI input field with events raised when it gains or loses focus.
 */
using UnityEngine;

public class UIInputWithFocusEvents : UIInput {
    /// <summary>
    /// Both events start with an empty handler, so they can be raised without a null check even
    /// when nobody subscribed.
    /// </summary>
    public event System.Action OnInputGetFocus = () => { };
    
    public event System.Action OnInputLoseFocus = () => { };
    
    
    /// <summary>
    /// Select and Deselect go through OnSelect, so focus set from code raises the same events as a
    /// user click.
    /// </summary>
    public void Select()
    {
        OnSelect(true);
    }
    
    
    public void Deselect()
    {
        OnSelect(false);
    }
    
    
    protected override void OnSelect(bool isSelected)
    {
        // The base class updates its own state before subscribers are notified.
        base.OnSelect(isSelected);
        
        if (isSelected)
        {
            OnInputGetFocus();
        }
        else
        {
            OnInputLoseFocus();
        }
    }
    
}
