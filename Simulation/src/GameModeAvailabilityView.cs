/*
 * Maps game-mode availability states to string-table ids and shows a state on a set of mode
 * buttons. A state with a registered message counts as unavailable: all buttons are disabled, and
 * the reason panel shows the localized text. A state with no message enables the buttons and hides
 * the panel, so AddMessage must be called for each blocking state before ShowState.
 */
using System.Collections.Generic;
using UnityEngine;

internal sealed class GameModeAvailabilityView
{
    private readonly Dictionary<GameModeAvailabilityState, string> _availabilityData;
    private readonly UIButton[] _buttons;

    private readonly UILabel _notAvailableReasonLabel;
    private readonly GameObject _notAvailableReasonRoot;

    public GameModeAvailabilityView(UIButton[] allModeButtons,
        GameObject availabilityContainerRoot, UILabel availabilityDescriptionLabel)
    {
        _buttons = allModeButtons;
        _notAvailableReasonRoot = availabilityContainerRoot;
        _notAvailableReasonLabel = availabilityDescriptionLabel;

        _availabilityData = new Dictionary<GameModeAvailabilityState, string>();
    }

    public void AddMessage(GameModeAvailabilityState availabilityState,
        string availabilityDescriptionId)
    {
        // Dictionary.Add throws if the same state is registered twice.
        _availabilityData.Add(availabilityState, availabilityDescriptionId);
    }

    /// <summary>
    /// The same containment check drives three things: whether the buttons are enabled, whether the
    /// panel is shown, and whether the label is updated. The label keeps its old text when the
    /// panel is hidden.
    /// </summary>
    public void ShowState(GameModeAvailabilityState availabilityState)
    {
        var stateExists = _availabilityData.ContainsKey(availabilityState);
        SetButtonsEnabledState(!stateExists);
        _notAvailableReasonRoot.SetActive(stateExists);

        if (stateExists)
            _notAvailableReasonLabel.text = StringTableBase<StringTable>.Instance.GetString(_availabilityData[availabilityState]);
    }

    private void SetButtonsEnabledState(bool areEnabled)
    {
        // A null button array is allowed and simply skips the button update.
        if (_buttons == null)
            return;

        for (var i = 0; i < _buttons.Length; i++)
        {
            SetButtonEnabledState(_buttons[i], areEnabled);
        }
    }

    /// <summary>
    /// The isEnabled flag and the visual state are set together, so a button never looks enabled
    /// while it cannot be clicked.
    /// </summary>
    private void SetButtonEnabledState(UIButton button, bool isEnabled)
    {
        button.isEnabled = isEnabled;
        button.SetState(isEnabled ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
    }
}
