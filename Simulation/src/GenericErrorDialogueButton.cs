/*
 * Click target for the error dialogue's buttons: NGUI's OnClick runs the assigned action only
 * while the button is enabled and an action is set.
 */
using System;
using UnityEngine;

public sealed class GenericErrorDialogueButton : MonoBehaviour
{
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
        // Enabled by default so a fresh button responds without setup.
        isEnabled = true;
    }

    void OnClick()
    {
        if (isEnabled && null != onClicked)
        {
            onClicked();
        }
    }

    Action _onClicked;
    bool _isEnabled;
}
