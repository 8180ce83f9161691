/*
 * Opens the set url in the platform browser when a signal chain delivers ButtonType.Confirm; any
 * other data or button, or an empty url, does nothing.
 */
using UnityEngine;
using Svelto.SignalChain;

public sealed class OpenURLOnButtonConfirm : MonoBehaviour, IChainListener 
{
    public string url = string.Empty;

    public void Listen( object data )
    {
        if( data is ButtonType )
        {
            var buttonType = (ButtonType) data;

            if( buttonType == ButtonType.Confirm && url != string.Empty )
            {
                Application.OpenURL( url );
            }
        }
    }
}
