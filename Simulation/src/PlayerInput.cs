/*
 * Wraps the Rewired player at index 0 behind a lazily created singleton, for reading axes, buttons
 * and keyboard keys by name or index. It turns action names into the display names of their bound
 * controller elements. It lists a category's actions from a fixed action name table. It also
 * relays Rewired's controller connected and disconnected events to parameterless callbacks,
 * keeping each wrapper so it can later be removed. The constructor fetches the player from
 * ReInput, so that lookup happens on the first GetInstance call.
 */
using System.Linq;
using UnityEngine;
using Rewired;
using System.Collections.Generic;
using System;

sealed class PlayerInput
{
    public static PlayerInput GetInstance()
    {
        if (_instanceProvider == null)
        {
            _instanceProvider = new PlayerInput();
        }
        return _instanceProvider;
    }

    /// <summary>
    /// The constructor is private, so instances come only from GetInstance.
    /// </summary>
    PlayerInput()
    {
        _rewiredPlayer = ReInput.players.GetPlayer(_playerIndex);
    }

    public float GetAxis(string name)
    {
        return _rewiredPlayer.GetAxis(name);
    }

    public float GetAxis(int index)
    {
        return _rewiredPlayer.GetAxis(index);
    }

    public bool GetButtonDown(string name)
    {
        return _rewiredPlayer.GetButtonDown(name);
    }

    public bool GetButtonDown(int index)
    {
        return _rewiredPlayer.GetButtonDown(index);
    }

    public bool GetButtonUp(string name)
    {
        return _rewiredPlayer.GetButtonUp(name);
    }

    public bool GetButtonUp(int index)
    {
        return _rewiredPlayer.GetButtonUp(index);
    }

    public bool GetButton(string name)
    {
        return _rewiredPlayer.GetButton(name);
    }

    public bool GetButton(int index)
    {
        return _rewiredPlayer.GetButton(index);
    }

    public bool GetKeyboardKey(KeyCode keyCode)
    {
        return _rewiredPlayer.controllers.Keyboard.GetKey(keyCode);
    }

    public string GetActionLabel(string originalText)
    {
        // Text carrying either prefix resolves to the element bound on the matching axis side; any
        // other text is looked up as a plain button action.
        if (originalText.Contains(KeyboardControllerPrefixLabel) ||
            originalText.Contains(MouseControllerPrefixLabel))
        {
            string controllerPrefix = GetControlStringWithControlPrefix(originalText);
            return controllerPrefix;
        }
        else
        {
            // Falls back to the untouched input text when no button map carries the action.
            string actionMapElementName = _rewiredPlayer.controllers.maps.GetFirstButtonMapWithAction(originalText, true)
                ?.elementIdentifierName.ToUpper() ?? originalText;
            return actionMapElementName;
        }
    }

    string GetControlStringWithControlPrefix(string originalText)
    {
        // Both prefixes are stripped to get the bare action name, whichever one the text carried.
        string action = originalText.Replace(KeyboardControllerPrefixLabel, string.Empty)
            .Replace(MouseControllerPrefixLabel, string.Empty);
        var actionMaps = _rewiredPlayer.controllers.maps.ElementMapsWithAction(action, true);
        foreach (var actionMap in actionMaps)
        {
            // The keyboard prefix selects the positive pole and the mouse prefix the negative
            // pole; if the text holds both, the first map matching either pole wins.
            if ((originalText.Contains(KeyboardControllerPrefixLabel) && 
                actionMap.axisContribution == Pole.Positive) ||
                (originalText.Contains(MouseControllerPrefixLabel) && 
                actionMap.axisContribution == Pole.Negative))
            {
                // Element names are uppercased for display.
                return actionMap.elementIdentifierName.ToUpper();
            }
        }

        // With no map on the wanted pole, the prefixed text is returned unchanged.
        return originalText;
    }

    public IList<InputCategory> GetActionCategories()
    {
        return ReInput.mapping.ActionCategories;
    }

    public IEnumerable<InputAction> GetActionsInCategory(int categoryId)
    {
        return GetInputActionsWithCategory(categoryId);
    }

    IEnumerable<InputAction> GetInputActionsWithCategory(int inCategory)
    {
        List<InputAction> actionsInCategory = new List<InputAction>();
        // Only actions named in ActionNames.inputActions are considered, in that table's order, so
        // actions absent from the table never appear.
        for (int i = 0; i < ActionNames.inputActions.Length; i++)
        {
            var currentActionInQuestion = ReInput.mapping.GetAction(ActionNames.inputActions[i]);
            if (currentActionInQuestion.categoryId == inCategory)
            {
                actionsInCategory.Add(currentActionInQuestion);
            }
        }
        // A fresh list is built on each call, so callers may keep or change it.
        return actionsInCategory;
    }

    /// <summary>
    /// Each call adds a new wrapper delegate, so registering the same callback twice fires it
    /// twice; only the wrapper of the latest registration is kept for removal.
    /// </summary>
    public void AddControllerConnectedListener(Action onControllerStateChangeCallback)
    {
        // The indexer assignment stores the wrapper and also yields it, so the same delegate is
        // both kept and subscribed.
        ReInput.ControllerConnectedEvent += _connectedWrappers[onControllerStateChangeCallback] = args => 
        {
            onControllerStateChangeCallback();
        };
    }

    public void AddControllerDisconnectedListener(Action onControllerStateChangeCallback)
    {
        // The event arguments are ignored, so callbacks cannot tell which controller changed.
        ReInput.ControllerDisconnectedEvent += _disconnectedWrappers[onControllerStateChangeCallback] = delegate(ControllerStatusChangedEventArgs controllerStatusChangeArgs) 
        { 
            onControllerStateChangeCallback();
        };
    }

    /// <summary>
    /// Unsubscribes the wrapper the latest add made for an equal callback, so a new delegate over
    /// the same method and target removes it.
    /// </summary>
    public void RemoveControllerConnectedListener(Action onControllerStateChangeCallback)
    {
        Action<ControllerStatusChangedEventArgs> wrapper;
        // A callback that was never added, or was already removed, leaves the event untouched.
        if (_connectedWrappers.Remove(onControllerStateChangeCallback, out wrapper))
        {
            ReInput.ControllerConnectedEvent -= wrapper;
        }
    }

    /// <summary>
    /// Same as above, for the disconnected event.
    /// </summary>
    public void RemoveControllerDisconnectedListener(Action onControllerStateChangeCallback)
    {
        Action<ControllerStatusChangedEventArgs> wrapper;
        if (_disconnectedWrappers.Remove(onControllerStateChangeCallback, out wrapper))
        {
            ReInput.ControllerDisconnectedEvent -= wrapper;
        }
    }

    /// <summary>
    /// Prefix labels are looked up once, at type initialization, and shared by all calls.
    /// </summary>
    static readonly string KeyboardControllerPrefixLabel = ResourceStrings.Lookup(-700103823);
    static readonly string MouseControllerPrefixLabel = ResourceStrings.Lookup(-700110236);

    /// <summary>
    /// Keyed by callback delegate; delegate equality compares method and target, not reference.
    /// </summary>
    readonly Dictionary<Action, Action<ControllerStatusChangedEventArgs>> _connectedWrappers = new Dictionary<Action, Action<ControllerStatusChangedEventArgs>>();
    readonly Dictionary<Action, Action<ControllerStatusChangedEventArgs>> _disconnectedWrappers = new Dictionary<Action, Action<ControllerStatusChangedEventArgs>>();

    int _playerIndex = 0;
    static PlayerInput _instanceProvider;
    Player _rewiredPlayer;
}
