/*
 * Confirms a cart purchase. A click hides the confirmation panel and asks the injected cart
 * inventory to try the purchase, passing a callback.
 */
using UnityEngine;
using Svelto.SignalChain;
using Svelto.IoC;

public sealed class UIProcessCartButton : MonoBehaviour
{
    public Transform cartLayoutListener;
    public Transform depotLayoutListener;
    public Transform toggleButtonListener;

    public GameObject chassisToggleButton;

    public GameObject confirmPurchasePanel;

    [Inject]
    internal CubeCartInventory depotCart { private get; set; }

    BubbleSignal<CubeDepot> _signal;

    void Start()
    {
        // The bubble signal starts at this button's transform and dispatches upward to CubeDepot
        // listeners.
        _signal = new BubbleSignal<CubeDepot>(transform);
    }

    public void OnClick()
    {
        confirmPurchasePanel.SetActive(false);
        
        // When invoked, the callback broadcasts an empty AddCartButtonData to the cart layout. It
        // then bubbles an UpdateMe message up from this transform.
        System.Action closure =
        delegate()
        {
            AddCartButtonData data = new AddCartButtonData();
            new SignalChain(cartLayoutListener).Broadcast(data);

            _signal.Dispatch<CubeDepotMessage.UpdateMe>();
        };

        depotCart.TryPurchase(closure);
    }
}
