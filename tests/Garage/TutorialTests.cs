using System;
using System.IO;
using UnityEngine;
using Xunit;

// Tutorial, hints and info screens: the player logs in, enters build mode and the garage's hint shows a
// few seconds on; the player closes a one-time tutorial panel of the garage with its button; it is closed for
// good: at the next log-in the garage's panel with the same save code starts hidden.
namespace Tests.Garage
{
public class TutorialTests : IDisposable
{
    const int GarageKey = -700118362, BuildModeKey = -700118394;

    public TutorialTests()
    {
        GarageLogIn.Start();
        // as on a new machine: the hints done (a cube placed in an earlier test) are kept in a file where the program
        // starts, which the program reads once
        File.Delete(ResourceStrings.Lookup(-700075693));
        FileCache.Data = null;
    }

    static GameObject Panel()
    {
        return UnityEngine.Object.FindObjectOfType<EditorContext>().GetComponentInChildren<UIFirstScreenViewWidget>(true).gameObject;
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    [Fact]
    public void AHintShowsAndAClosedOneTimePanelStaysClosedAtTheNextStart()
    {
        string user = "tutorial-" + Guid.NewGuid().ToString("N");
        GarageLogIn.LogIn(user);
        GarageRoot.WaitUntilOpen();
        // the hints count down while the game has the player's input (in build mode, not in the garage's menus)
        GarageRoot.Press(GarageKey);
        GarageRoot.Press(BuildModeKey);
        Assert.True(Frames.RunUntil(() => GameObject.Find("HintLabel") != null, 15), "no hint shown");
        Assert.Equal(HintType.PlaceAnyCube.ToString(), GameObject.Find("HintLabel").GetComponent<UILabel>().text);
        GameObject panel = Panel();
        Assert.True(panel.activeSelf);

        UIStandIn.Click(panel.GetComponentInChildren<UIGenericButtonBroadcaster>().gameObject);
        Assert.False(panel.activeSelf);

        GarageLogIn.LogIn(user);
        Assert.False(Panel().activeSelf);
    }
}
}
