/*
 * A chain listener that hides the assigned panel when it receives ButtonType.GetGCYes or GetGCNo.
 * Any other message or button type is ignored.
 */
using Svelto.SignalChain;
using UnityEngine;

public sealed class AddGCDiag: MonoBehaviour, IChainListener
{
    public UIPanel panel;

    void Start()
    {
    }

    public void Listen(object message)
    {
        // The type test comes first so the unboxing cast below cannot throw for other message
        // types.
        if (message is ButtonType)
        {
            var type = (ButtonType) message; 
            if (type == ButtonType.GetGCYes)
            {
                panel.gameObject.SetActive(false);
            }

            if (type == ButtonType.GetGCNo)
            {
                panel.gameObject.SetActive(false);
            }
        }
    }
}
