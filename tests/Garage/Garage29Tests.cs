using System;
using UnityEngine;
using Xunit;

// Redeeming a code (job 29): in the garage, the player types a promotion code into the enter-code screen and
// clicks its confirm button; the room server takes the code, and once the garage has reloaded the player's
// data the screen clears the field and shows its success panel. The same code is refused the second time.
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

    // the screen shown, the code typed and the screen's confirm button clicked
    static void Confirm(EnterCodeScreen screen, string code)
    {
        screen.Show();
        EngineHost.RunFrames(1);
        UIStandIn.Type(screen.codeInput, code);
        UIStandIn.Click(screen.GetComponentInChildren<UIGenericButtonBroadcaster>().gameObject);
    }

    [Fact]
    public void ARedeemedCodeShowsTheSuccessPanelOnce()
    {
        string code = "PROMO" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
        Environment.SetEnvironmentVariable("STANDIN_PROMO_CODES", code + "=100:RP");
        GarageLogIn.LogIn("redeem-" + Guid.NewGuid().ToString("N"));
        EnterCodeScreen screen = Tests.Social.GarageScene.Find<EnterCodeScreen>();

        Confirm(screen, code);
        Assert.True(Frames.RunUntil(() => screen.successPanel.activeSelf, 20), "the code was never redeemed\n" + string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception"))));
        Assert.Equal(string.Empty, screen.codeInput.value);

        Confirm(screen, code);
        Frames.RunUntil(() => false, 3);
        Assert.False(screen.successPanel.activeSelf);
        Assert.Equal(code, screen.codeInput.value);
    }
}
}
