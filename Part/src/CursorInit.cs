/*
 * Applies cursorTexture as the mouse cursor when OnStart runs, using the defaults set in the
 * constructor.
 */
using UnityEngine;

[System.Serializable]
public partial class CursorInit : MonoBehaviour {
    public CursorInit() {
        cursorMode = CursorMode.Auto;
        // A zero hotspot makes the texture's top-left corner the click point.
        hotSpot = Vector2.zero;
    }
    
    public void OnStart() => Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
    
    public void Main() {
    }
}
