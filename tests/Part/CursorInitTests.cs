using UnityEngine;
using Xunit;

public class CursorInitTests
{
    // the cursor set-up that the log-in scene holds takes effect when the scene starts
    [Fact]
    public void TheSceneStartSetsTheCursorFromTheComponentsValues()
    {
        EngineHost.Reset();
        GameScenes.Hold();
        EngineHost.LoadScene(GameScenes.LogIn);
        CursorInit init = Object.FindObjectOfType<CursorInit>();
        Assert.NotNull(init.cursorTexture);

        EngineHost.RunFrames(1);

        Assert.Same(init.cursorTexture, Cursor.texture);
        Assert.Equal(init.hotSpot, Cursor.hotspot);
        Assert.Equal(UnityEngine.CursorMode.Auto, Cursor.mode);
    }
}
