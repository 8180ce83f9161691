using UnityEngine;
using Xunit;

// Tutorial and info screens (job 31): a one-time tutorial panel closed with its button is closed for good; the
// panel the next start of the garage shows with the same save code starts hidden.
namespace Tests.Garage
{
public class Garage31Tests
{
    public Garage31Tests()
    {
        EngineHost.Reset();
    }

    /// <summary>
    /// The panel with its close button, whose click goes up the panel's signal chain, as the garage scene has it.
    /// </summary>
    static GameObject ShowPanel(out GameObject closeButton)
    {
        GameObject panel = new GameObject("TutorialPanel");
        panel.AddComponent<UIFirstScreenViewWidget>().saveCode = "tutorial-panel";
        closeButton = new GameObject("Close");
        closeButton.transform.parent = panel.transform;
        UIGenericButtonBroadcaster broadcaster = closeButton.AddComponent<UIGenericButtonBroadcaster>();
        broadcaster.listener = panel.transform;
        broadcaster.buttonType = ButtonType.HideAPanel;
        EngineHost.RunFrames(1);
        return panel;
    }

    [Fact]
    public void AClosedOneTimePanelStaysClosedAtTheNextStart()
    {
        GameObject closeButton;
        GameObject panel = ShowPanel(out closeButton);
        Assert.True(panel.activeSelf);

        UIStandIn.Click(closeButton);
        Assert.False(panel.activeSelf);

        GameObject next = ShowPanel(out closeButton);
        Assert.False(next.activeSelf);
    }
}
}
