using System;
using UnityEngine;
using Xunit;

// Entering the garage (issue 10, job 4): a log-in ends in the garage scene, whose start (EditorContext)
// builds the garage root and runs its frames without an error logged (a root that can't be built logs one).
namespace Tests.Garage
{
public class GarageStartTests : IDisposable
{
    static readonly string GarageScene = Tests.Garage.GarageScene.Name;

    public GarageStartTests()
    {
        PlayerEvriVexServer.Start();
        AuthServer.Start();
        GameServicesServer.Start();
        EngineHost.Reset();
        EngineHost.SceneTable["Login"] = "Login.Login";
        Tests.Garage.GarageScene.Hold();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    static string[] Errors()
    {
        lock (EngineHost.Log)
        {
            return EngineHost.Log.FindAll(l => l.StartsWith("Error:")).ToArray();
        }
    }

    [Fact]
    public void ALogInStartsTheGarage()
    {
        EngineHost.LoadScene("Login");
        global::Login.Login login = GameObject.Find("Login").GetComponent<global::Login.Login>();
        Assert.True(Frames.RunUntil(() => !login.loadingScreen.gameObject.activeSelf, 40));
        login.EmailCapture.CaptureEmailDialog.gameObject.SetActive(false);
        login.username.value = "pilot-" + Guid.NewGuid().ToString("N");
        login.password.value = "secret";
        login.OnClickLoginButton();
        Assert.True(Frames.RunUntil(() => EngineHost.CurrentScene == GarageScene || login.EmailCapture.CaptureEmailDialog.gameObject.activeSelf, 40));
        if (EngineHost.CurrentScene != GarageScene) login.EmailCapture.CaptureEmailDialog.OnLaterClicked();
        Assert.True(Frames.RunUntil(() => EngineHost.CurrentScene == GarageScene, 40), string.Join("\n", Errors()));

        EditorContext context = null;
        Assert.True(Frames.RunUntil(() => (context = UnityEngine.Object.FindObjectOfType<EditorContext>()) != null, 10));
        Frames.RunUntil(() => false, 2);

        Assert.True(Errors().Length == 0, string.Join("\n", Errors()));
    }
}
}
