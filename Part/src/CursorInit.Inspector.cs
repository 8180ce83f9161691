using UnityEngine;

public partial class CursorInit {
    public CursorMode cursorMode;

    public Vector2 hotSpot;

    public Texture2D cursorTexture;

    /// <summary>
    /// The engine calls Start once, before the first frame the component is enabled in.
    /// </summary>
    private void Start() {
        OnStart();
    }
}
