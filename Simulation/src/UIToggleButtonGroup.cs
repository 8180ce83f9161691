using UnityEngine;

/// <summary>
/// The parent of a row of category toggle buttons; the layouts find the buttons among its
/// children.
/// </summary>
public sealed class UIToggleButtonGroup : MonoBehaviour
{
}
