using Simulation;
using UnityEngine;

/// <summary>
/// The minimap as the map ping controller sees it: it reports its size and the ping kind the
/// player selects, and shows the ping selector, its progress bar, the line to the target, the
/// ping indicators and the selectors greyed out.
/// </summary>
internal interface MapComponent : Svelto.ES.Legacy.IComponent
{
    event System.Action<float, float, Vector2> InitializeMapSize;
    event System.Action<PingType> PingTypeSelected;
    void ChangeSelectorsColorToGray(bool gray);
    void SetProgressBar(float value);
    void DrawLine(float length, float angle);
    void ShowPingSelector(Vector3 position, float scale);
    void HidePingSelector(Vector3 position);
    void ShowPingIndicator(PingType pingType, Vector3 position, string label, float duration);
}
