/*
 * Inspector references for one cube option: its type, its name and owned-count labels, its sprite
 * and its root object.
 */
using UnityEngine;

public sealed class SelectorCubeButton : MonoBehaviour
{
    public CubeTypeID type;
    public UILabel nameLabel;
    public UILabel numberOwnesLabel;
    public UISprite cubeSprite;
    public GameObject buttonRoot;
}
