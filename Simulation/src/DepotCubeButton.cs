//----------------------------------------------------
// DepotCubeButton.cs
//
// Button for use in Cube Depot
//----------------------------------------------------
using Svelto.ServiceLayer;
using UnityEngine;

/// <summary>
/// Holds the scene references for one depot cube entry: its cube type, its name, price and
/// owned-count labels, its sprite, the rpButton, sellButton and gcButton objects, and a new-cube
/// marker. It has no behaviour of its own, so other code fills and reads these fields.
/// </summary>
public sealed class DepotCubeButton : MonoBehaviour
{
    public CubeTypeID type;
    public UILabel nameLabel;
    public UILabel softCurrencyLabel;
    public UILabel hardCurrencyLabel;
    public UILabel numberOwnesLabel;
    public UISprite cubeSprite;
    public GameObject rpButton;
    public GameObject sellButton;
    public GameObject gcButton;
    public GameObject newCubeSpriteGobj;
}
