using System;
using System.Reflection;
using Fabric;
using UnityEngine;
using Xunit;

// Settings: the player logs in, opens the settings panel with the garage's settings button, drags the
// music volume slider, types a frame rate and confirms with OK; opens it again, drags the master volume slider,
// types another frame rate, turns the frame-rate limit off and cancels; the panel opened once more shows the frame
// rate and limit saved, and is confirmed with OK; at the next log-in the garage applies the music volume to its
// sound group, the panel's sliders show the music volume and the master volume as it was before the cancelled
// drag, and its field and toggle the frame rate and limit confirmed. The panel's controls button opens the
// controls remap screen, which lists the input actions, its press-any-key prompt hidden. Closed with the close key,
// the controls screen no longer hears a controller plugged in or out.
namespace Tests.Garage
{
public class SettingsTests : IDisposable
{
    public SettingsTests()
    {
        GarageLogIn.Start();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    static void Click(string name)
    {
        UIStandIn.Click(GameObject.Find(name));
        EngineHost.RunFrames(1);
    }

    [Fact]
    public void AVolumeSetOnTheSettingsPanelIsThereAtTheNextStartAndTheControlsScreenOpens()
    {
        string user = "volumes-" + Guid.NewGuid().ToString("N");
        GarageLogIn.LogIn(user);
        Click("SettingsButton");
        Assert.NotNull(GameObject.Find("SettingsScreen"));
        UIStandIn.Slide(GameObject.Find("musicVolume").GetComponent<UISlider>(), 0.25f);
        Assert.Equal(0.25f, Tests.Social.GarageScene.Find<AudioVolumeSetter>().musicGroupComp.Volume);
        UIStandIn.Clear(GameObject.Find("frameRate").GetComponent<UIInput>());
        UIStandIn.Type(GameObject.Find("frameRate").GetComponent<UIInput>(), "30");
        Click("SettingsOkButton");
        Assert.Null(GameObject.Find("SettingsScreen"));
        Click("SettingsButton");
        UIStandIn.Slide(GameObject.Find("masterVolume").GetComponent<UISlider>(), 0.2f);
        UIStandIn.Clear(GameObject.Find("frameRate").GetComponent<UIInput>());
        UIStandIn.Type(GameObject.Find("frameRate").GetComponent<UIInput>(), "45");
        Click("frameRateLimit");
        Click("SettingsCancelButton");
        Click("SettingsButton");
        Assert.Equal("30", GameObject.Find("frameRate").GetComponent<UIInput>().value);
        Assert.True(GameObject.Find("frameRateLimit").GetComponent<UIToggle>().value);
        Click("SettingsOkButton");

        GarageLogIn.LogIn(user);
        Assert.Equal(0.25f, Tests.Social.GarageScene.Find<AudioVolumeSetter>().musicGroupComp.Volume);
        Click("SettingsButton");
        Assert.Equal(0.25f, GameObject.Find("musicVolume").GetComponent<UISlider>().value);
        Assert.Equal(1f, GameObject.Find("masterVolume").GetComponent<UISlider>().value);
        Assert.Equal("30", GameObject.Find("frameRate").GetComponent<UIInput>().value);
        Assert.True(GameObject.Find("frameRateLimit").GetComponent<UIToggle>().value);
        Click("ControlsButton");
        Assert.NotNull(GameObject.Find("ControlsScreen"));
        Assert.NotNull(GameObject.Find("rowTemplate(Clone)"));
        Assert.Null(GameObject.Find("pressAnyKeyDialog"));
    }

    // the handlers the input system calls when a controller is plugged in (or out)
    static int Handlers(string controllerEvent)
    {
        Delegate handlers = (Delegate)typeof(Rewired.ReInput).GetField(controllerEvent, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        return handlers == null ? 0 : handlers.GetInvocationList().Length;
    }

    [Fact]
    public void TheClosedControlsScreenNoLongerHearsAControllerPluggedInOrOut()
    {
        GarageLogIn.LogIn("controls-" + Guid.NewGuid().ToString("N"));
        int connected = Handlers("ControllerConnectedEvent"), disconnected = Handlers("ControllerDisconnectedEvent");
        Click("SettingsButton");
        Click("ControlsButton");
        Assert.Equal(connected + 1, Handlers("ControllerConnectedEvent"));
        GarageRoot.Press(-700111107);
        Assert.Null(GameObject.Find("ControlsScreen"));
        Assert.Equal(connected, Handlers("ControllerConnectedEvent"));
        Assert.Equal(disconnected, Handlers("ControllerDisconnectedEvent"));
    }
}
}
