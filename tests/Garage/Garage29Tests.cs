using System;
using UnityEngine;
using Xunit;

// Redeeming a code (job 29): in the garage, the player clicks the enter-code button, types a promotion code into
// the enter-code screen's field and clicks its confirm button; the room server takes the code, and once the garage
// has reloaded the player's data the screen clears the field and shows its success panel. A wrong code is refused
// with an error window, the field keeping it.
namespace Tests.Garage
{
public class Garage29Tests : IDisposable
{
    public Garage29Tests()
    {
        GarageLogIn.Start();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    // the enter-code button clicked, the code typed and the screen's confirm button clicked
    static void Confirm(EnterCodeScreen screen, string code)
    {
        UIStandIn.Click(GameObject.Find("EnterCodeButton"));
        EngineHost.RunFrames(1);
        UIStandIn.Type(screen.codeInput, code);
        UIStandIn.Click(GameObject.Find("EnterCodeScreen/Confirm"));
    }

    [Fact]
    public void ARedeemedCodeShowsTheSuccessPanelAndAWrongOneIsRefused()
    {
        string code = "PROMO" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
        Environment.SetEnvironmentVariable("STANDIN_PROMO_CODES", code + "=100:RP");
        GarageLogIn.LogIn("redeem-" + Guid.NewGuid().ToString("N"));
        EnterCodeScreen screen = Tests.Social.GarageScene.Find<EnterCodeScreen>();

        Confirm(screen, code);
        Assert.True(Frames.RunUntil(() => screen.successPanel.activeSelf, 20), "the code was never redeemed\n" + string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception"))));
        Assert.Equal(string.Empty, screen.codeInput.value);

        Confirm(screen, "WRONG" + code);
        Assert.True(Frames.RunUntil(() => GameObject.Find("GenericErrorDialogue(Clone)") != null, 20), "the wrong code was not refused");
        Assert.False(screen.successPanel.activeSelf);
        Assert.Equal("WRONG" + code, screen.codeInput.value);
    }
}
}
