/*
 * Handles AddCartButtonData messages that arrive through the signal chain. Each message goes to
 * the buy path or the sell path depending on its currency. Each path changes the cart, plays a
 * Fabric success or error sound, and rebuilds the DepotCartLayout on the same GameObject.
 */
using UnityEngine;
using Fabric;
using Svelto.IoC;
using Svelto.SignalChain;

public sealed class DepotCartListener : MonoBehaviour, IChainListener
{
    DepotCartLayout _cartLayout;

    [Inject] internal CubeCartInventory depotCart { private get; set; }

    void Start( )
    {
        _cartLayout = GetComponent< DepotCartLayout >( );
    }

    public void Listen(object message)
    {
        // Messages of any other type are ignored.
        if (message is AddCartButtonData)
        {
            var data = message as AddCartButtonData;
            if (data.currencyType == CurrencyType.SellSC)
            {
                CubeDepotSellButtonPushed(data);
            }
            else
            {
                CubeDepotButtonPushed(data);
            }
        }
    }

    void CubeDepotButtonPushed(AddCartButtonData data)
    {
        // When CanAddMore is false, nothing changes: no sound plays and the layout is not rebuilt.
        if (depotCart.CanAddMore(data))
        {
            // attempt to add to cart
            depotCart.AddToCart(data.cubeType, data.numberToAdd, data.currencyType);

            // revert if cart can't be afforded
            if (!depotCart.CanAfford( ))
            {
                depotCart.AddCartItem(data);
                EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonError));
            }
            else
            {
                EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
            }

            // The layout is rebuilt after both outcomes, so the rows always match what the cart
            // now holds.
            _cartLayout.UpdateCartLayout( );
        }
    }

    void CubeDepotSellButtonPushed(AddCartButtonData data)
    {
        if (depotCart.CanAddMore(data))
        {
            // check stock before adding to sell
            if (!depotCart.HasSellStock(data.cubeType, data.numberToAdd))
            {
                EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonError));
            }
            else
            {
                depotCart.AddToSell(data.cubeType, data.numberToAdd);
                EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
            }

            _cartLayout.UpdateCartLayout( );
        }

    }
}
