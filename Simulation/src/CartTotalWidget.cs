/*
 * Holds the cart's total and title labels, currency sprite and text colours for other code to
 * fill.
 */
using UnityEngine;

public sealed class CartTotalWidget : MonoBehaviour
{
    public Color hcTextColor;
    public Color scTextColor;
    public Color sellTextColor;

    public UILabel totalLabel;
    public UILabel titleLabel;

    public UISprite currencySprite;
}
