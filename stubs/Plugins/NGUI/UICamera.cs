// Stand-in for the NGUI widget library: the UI's event camera. It keeps the selected object:
// changing it sends OnSelect(false) to the old one's scripts and OnSelect(true) to the new one's,
// as the library does.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    private static GameObject _selected;

    public static GameObject selectedObject
    {
        get { return _selected; }
        set
        {
            if (_selected == value)
            {
                return;
            }
            GameObject previous = _selected;
            _selected = null;
            if (previous != null)
            {
                UIStandIn.Send(previous, "OnSelect", false);
            }
            _selected = value;
            if (value != null)
            {
                UIStandIn.Send(value, "OnSelect", true);
            }
        }
    }

    /// <summary>
    /// The camera of the event camera.
    /// </summary>
    public static Camera mainCamera
    {
        get
        {
            UICamera eventCamera = Object.FindObjectOfType<UICamera>();
            return eventCamera != null ? eventCamera.GetComponent<Camera>() : null;
        }
    }
}
