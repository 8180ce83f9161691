/*
 * Counts down ten seconds while enabled, showing the rounded remaining seconds on the label. Once
 * time runs below zero, it sends a Cancel signal through the listener's chain and shows the reset
 * confirmation text instead. Re-enabling restarts the count.
 */
using UnityEngine;
using System.Text;
using Svelto.SignalChain;

public sealed class SettingsCountDownResetter : MonoBehaviour
{
    const float COUNT_DOWN_TIME = 10f;
    public Transform    listener;
    public UILabel      label;

    float _currentTime  = COUNT_DOWN_TIME;
    readonly StringBuilder _sb = new StringBuilder();

    void OnEnable()
    {
        _currentTime    = COUNT_DOWN_TIME;
    }

    void Update()
    {
        if (_currentTime >= 0)
        {
            if (label != null)
            {
                _sb.Length = 0;
                // Rounding means 9.6 seconds left shows as 10, and 9.4 shows as 9.
                _sb.AppendFormat(StringTable.SecondsLeft, Mathf.Round(_currentTime),
                                 StringTableBase<StringTable>.Instance.GetString(StringTable.SettingsMasterTitle));
                label.text = _sb.ToString();
            }
        }
        else
        {
            if (listener != null)
            {
                new SignalChain(listener).Send(ButtonType.Cancel);
            }
            if (label != null)
            {
                _sb.Length = 0;
                _sb.AppendFormat(StringTable.SettingsUIResetConfirmation,
                                 StringTableBase<StringTable>.Instance.GetString(StringTable.SettingsMasterTitle));
                label.text = _sb.ToString();
            }
        }

        // Decremented after display, so the first frame shows the full 10.
        _currentTime -= Time.deltaTime;
    }
}
