using UnityEngine;

/// <summary>
/// Scrolls a panel's content with a slider: the part of the content taller than the visible
/// height is moved up by the slider's value.
/// </summary>
public sealed class UISliderPanelMover : MonoBehaviour
{
    public UISlider slider;
    public Transform content;
    public float visibleHeight;

    /// <summary>The content's size, set by the layout that fills the panel.</summary>
    public Vector2 panelSize;

    void Update()
    {
        float hidden = Mathf.Max(0f, panelSize.y - visibleHeight);
        Vector3 position = content.localPosition;
        content.localPosition = new Vector3(position.x, slider.value * hidden, position.z);
    }
}
