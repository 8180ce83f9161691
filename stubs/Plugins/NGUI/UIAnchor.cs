// Stand-in for the NGUI widget library: keeps a widget at a side of the screen seen by a camera.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public Camera uiCamera;
}
