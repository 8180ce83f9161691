/*
 * Hides a one-time panel for good. The panel is deactivated at start if saveCode already exists in
 * PlayerPrefs. A HideAPanel signal hides it and stores that key.
 */
using UnityEngine;
using Svelto.SignalChain;

public sealed class UIFirstScreenViewWidget : MonoBehaviour, IChainListener
{
    public string saveCode;
    void Start()
    {
        if(PlayerPrefs.HasKey(saveCode))
        {
            gameObject.SetActive(false);
        }
    }

    public void Listen(object param)
    {
        if (param is ButtonType)
        {
            // The enum is unboxed as int and cast back, which works because ButtonType values box
            // as their underlying int.
            ButtonType buttonType = (ButtonType)(int)param;
            if (buttonType == ButtonType.HideAPanel)
            {
                gameObject.SetActive(false);
                PlayerPrefs.SetInt(saveCode, 1);
            }
        }
    }
}
