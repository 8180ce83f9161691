/*
 * Sets the sibling UISlider back to resetValue, 1.0 by default, when a ResetSlider ButtonType
 * arrives through the signal chain.
 */
using UnityEngine;
using Svelto.SignalChain;

public sealed class UIResetSliderListener : MonoBehaviour, IChainListener
{
    UISlider _slider;

    public float resetValue = 1.0f;

    void Start()
    {
        _slider = GetComponent<UISlider>();
    }

    public void Listen(object param)
    {
        if (param is ButtonType)
        {
            ButtonType buttonType = (ButtonType)(int)param;
            if (buttonType == ButtonType.ResetSlider)
            {
                // An object without a UISlider ignores the signal instead of failing.
                if (_slider != null)
                {
                    _slider.value = resetValue;
                }
            }
        }
    }
}
