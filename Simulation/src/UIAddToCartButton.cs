/*
 * Builds an add-to-cart request from the cube widget on the parent object and sends it down the
 * signal chain under listenerParent. While the input button named through ResourceStrings is held,
 * the amount is multiplied by ten.
 */
using UnityEngine;
using Svelto.SignalChain;

public sealed class UIAddToCartButton : MonoBehaviour
{
    public Transform listenerParent;
    public CurrencyType currencyType;

    DepotCubeButton _depotButton;
    CartCubeWidget _cartWidget;

    public int numberToAdd = 1;

    void Start()
    {
        // Both lookups read the parent object, so this button must be a child of a depot button or
        // a cart widget.
        _depotButton = transform.parent.gameObject.GetComponent<DepotCubeButton>();
        _cartWidget = transform.parent.gameObject.GetComponent<CartCubeWidget>();
    }

    public void OnClick()
    {
        var data = new AddCartButtonData();

        var multiplyer = 1;

        if (PlayerInput.GetInstance().GetButton(ResourceStrings.Lookup(-700111050)))
            multiplyer = 10;

        if (_depotButton != null)
        {
            data.cubeType = _depotButton.type;
            data.currencyType = currencyType;
            data.numberToAdd = numberToAdd * multiplyer;
        }
        // If the parent has both components, the cart widget's values overwrite the depot ones.
        // With neither, the request keeps its default fields. Example: numberToAdd 1 with the key
        // held sends 10.
        if (_cartWidget != null)
        {
            data.cubeType = _cartWidget.type;
            data.currencyType = _cartWidget.currencyType;
            data.numberToAdd = numberToAdd * multiplyer;
        }
        new SignalChain(listenerParent).Send(data);
    }
}
