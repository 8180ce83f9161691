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
    EnterCodeScreen screen;

    public Garage29Tests()
    {
        GarageLogIn.Start();
        GarageScene.Build(root => screen = (EnterCodeScreen)EngineHost.AddSceneObject(root, typeof(EnterCodeScreen)));
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    static void Confirm(EnterCodeScreen screen, string code)
    {
        screen.codeInput.value = code;
        UIGenericButtonBroadcaster confirm = new GameObject("Confirm").AddComponent<UIGenericButtonBroadcaster>();
        confirm.transform.parent = screen.transform;
        confirm.listener = screen.transform;
        confirm.buttonType = ButtonType.Confirm;
        EngineHost.RunFrames(1);
        confirm.OnClick();
    }

    [Fact]
    public void ARedeemedCodeShowsTheSuccessPanelOnce()
    {
        string code = "PROMO" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
        Environment.SetEnvironmentVariable("STANDIN_PROMO_CODES", code + "=100:RP");
        GarageLogIn.LogIn("redeem-" + Guid.NewGuid().ToString("N"));
        screen.Show();

        Confirm(screen, code);
        Assert.True(Frames.RunUntil(() => screen.successPanel.activeSelf, 20), "the code was never redeemed\n" + string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception"))));
        Assert.Equal(string.Empty, screen.codeInput.value);

        screen.Show();
        Confirm(screen, code);
        Frames.RunUntil(() => false, 3);
        Assert.False(screen.successPanel.activeSelf);
        Assert.Equal(code, screen.codeInput.value);
    }
}
}
