using System;
using UnityEngine;
using Xunit;

// Tutorial and info screens (job 31): the player logs in and closes a one-time tutorial panel of the garage
// with its button; it is closed for good: at the next log-in the garage's panel with the same save code starts
// hidden.
namespace Tests.Garage
{
public class Garage31Tests : IDisposable
{
    GameObject panel;
    GameObject closeButton;

    public Garage31Tests()
    {
        GarageLogIn.Start();
        GarageScene.Build(root =>
        {
            panel = EngineHost.AddSceneObject(root, typeof(UIFirstScreenViewWidget)).gameObject;
            panel.GetComponent<UIFirstScreenViewWidget>().saveCode = "tutorial-panel";
            UIGenericButtonBroadcaster close = (UIGenericButtonBroadcaster)EngineHost.AddSceneObject(panel, typeof(UIGenericButtonBroadcaster));
            close.listener = panel.transform;
            close.buttonType = ButtonType.HideAPanel;
            closeButton = close.gameObject;
        });
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    [Fact]
    public void AClosedOneTimePanelStaysClosedAtTheNextStart()
    {
        string user = "tutorial-" + Guid.NewGuid().ToString("N");
        GarageLogIn.LogIn(user);
        Assert.True(panel.activeSelf);

        UIStandIn.Click(closeButton);
        Assert.False(panel.activeSelf);

        GarageLogIn.LogIn(user);
        Assert.False(panel.activeSelf);
    }
}
}
