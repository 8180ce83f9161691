/*
 * NGUI text input for chat that opens the chat through the injected presenter whenever it gains
 * selection.
 */
using UnityEngine;
using Svelto.IoC;

public class ChatInput : UIInput 
{
    [Inject]
    internal ChatPresenter chatView { private get; set; }

    public void Select ()
    {
        OnSelect (true);
    }

    public void Deselect ()
    {
        // Clearing NGUI's selected object drops focus before the base deselect runs.
        UICamera.selectedObject = null;
        OnSelect (false);
    }

    protected override void OnSelect (bool isSelected)
    {
        if (isSelected)
        {
            // Toggles the chat before base selection handling, on every select.
            chatView.ToggleChat ();
        }

        base.OnSelect (isSelected);
    }
}
