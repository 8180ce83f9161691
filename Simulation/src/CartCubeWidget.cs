/*
 * Holds inspector-set labels, sprites and three text colours for one cube row of the cart. It has
 * no logic of its own.
 */
using UnityEngine;

public sealed class CartCubeWidget : MonoBehaviour
{
    public Color hcTextColor;
    public Color scTextColor;
    public Color sellTextColor;

    public CubeTypeID type;
    public UISprite cubeSprite;
    public UILabel cubeTotal;
    public UILabel currencyTotal;
    public UISprite currencySprite;
    public UILabel cubeName;

    public CurrencyType currencyType;
}
