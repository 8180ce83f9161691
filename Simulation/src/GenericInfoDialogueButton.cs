/*
 * Button for the info dialogue. When it is enabled and clicked, it first clears the active GUI
 * screen through the injected GuiScreenManager and then runs its action.
 */
using System;
using UnityEngine;

public sealed class GenericInfoDialogueButton : MonoBehaviour
{
    [Svelto.IoC.Inject]
    internal GuiScreenManager inputController
    {
        private get
        {
            return _inputController;
        }
        set
        {
            _inputController = value;
        }
    }

    public Action onClicked
    {
        private get
        {
            return _onClicked;
        }
        set
        {
            _onClicked = value;
        }
    }

    public bool isEnabled
    {
        private get
        {
            return _isEnabled;
        }
        set
        {
            _isEnabled = value;
        }
    }

    void Awake()
    {
        // The empty delegate means a click with no action set still just closes the screen.
        onClicked = delegate {};
        isEnabled = true;
    }

    void OnClick()
    {
        if (isEnabled)
        {
            inputController.SetScreenState(GuiScreens.None, GuiInputType.Toggle);
            // This check is still needed because the public setter can assign null after Awake.
            if (null != onClicked)
            {
                onClicked();
            }
        }
    }

    Action _onClicked;
    GuiScreenManager _inputController;
    bool _isEnabled;
    static Action _onHelpClicked;
}
