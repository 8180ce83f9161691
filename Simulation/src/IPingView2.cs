using Simulation;

/// <summary>
/// The ping selector over the minimap as the ping engines see it: the ping buttons of each kind
/// (enabled, state, hover scale), the kind selected, and the selector's place, scale, visibility
/// and progress bar.
/// </summary>
internal interface IPingView2
{
    PingType GetSelectedPingType();
    void SetSelectedPingType(PingType pingType);
    bool GetButtonsEnabledOfType(PingType pingType);
    void SetButtonsEnabledOfType(PingType pingType, bool enabled);
    UIButtonColor.State GetStateButtonsOfType(PingType pingType);
    void SetStateButtonsOfType(PingType pingType, UIButtonColor.State state);
    void SetHoverButtonScalerOfType(PingType pingType, bool hovered);
    void SetPingSelectorActive(bool active);
    void SetPingSelectorPosition(UnityEngine.Vector3 position);
    void SetPingSelectorScale(float scale);
    void SetProgressBarValue(float value);
}
