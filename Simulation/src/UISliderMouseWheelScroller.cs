using UnityEngine;

/// <summary>
/// Moves a slider with the mouse wheel while the pointer is over the screen, by scrollSpeed per
/// wheel step, keeping the value between 0 and 1.
/// </summary>
public sealed class UISliderMouseWheelScroller : MonoBehaviour
{
    public float scrollSpeed = 0.1f;

    void Awake()
    {
        _slider = GetComponent<UISlider>();
    }

    void Update()
    {
        float wheel = Input.GetAxis("MouseWheel");
        if (wheel != 0f)
            _slider.value = Mathf.Clamp01(_slider.value - wheel * scrollSpeed);
    }

    UISlider _slider;
}
