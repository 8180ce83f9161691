using UnityEngine;
using Xunit;

public class CursorInitTests
{
    // job 34: the cursor set-up takes effect when its scene starts
    [Fact]
    public void TheSceneStartSetsTheCursorFromTheComponentsValues()
    {
        EngineHost.Reset();
        CursorInit init = new GameObject("cursor").AddComponent<CursorInit>();
        Texture2D texture = new Texture2D(16, 16);
        init.cursorTexture = texture;
        init.hotSpot = new Vector2(3f, 4f);

        EngineHost.RunFrames(1);

        Assert.Same(texture, Cursor.texture);
        Assert.Equal(new Vector2(3f, 4f), Cursor.hotspot);
        Assert.Equal(UnityEngine.CursorMode.Auto, Cursor.mode);
    }
}
