/*
 * Shows the assigned panel on a ShowAPanel signal and hides it on HideAPanel. Other ButtonType
 * values and non-ButtonType payloads leave it unchanged.
 */
using UnityEngine;
using Svelto.SignalChain;

public sealed class UIPanelShowListener : MonoBehaviour, IChainListener
{
    public UIPanel panel;
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// panel must be assigned, because both branches touch its game object.
    /// </summary>
    public void Listen(object param)
    {
        if (param is ButtonType)
        {
            ButtonType buttonType = (ButtonType)(int)param;
            if (buttonType == ButtonType.ShowAPanel)
            {
                panel.gameObject.SetActive(true);
            }
            if (buttonType == ButtonType.HideAPanel)
            {
                panel.gameObject.SetActive(false);
            }
        }
    }
}
