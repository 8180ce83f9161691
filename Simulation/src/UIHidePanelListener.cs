/*
 * Deactivates its own object when a HideAPanel ButtonType arrives through the signal chain. Other
 * values and other payload types are ignored.
 */
using UnityEngine;
using Svelto.SignalChain;

public sealed class UIHidePanelListener : MonoBehaviour, IChainListener
{
    public void Listen(object param)
    {
        if (param is ButtonType)
        {
            ButtonType buttonType = (ButtonType)(int)param;
            if (buttonType == ButtonType.HideAPanel)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
