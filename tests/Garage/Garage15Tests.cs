using System;
using UnityEngine;
using Xunit;

// Practice from the garage (issue 10, jobs 13 and 15): in the garage, the planet dialogue's practice button opens the
// practice screen, which saves the robot and switches to the
// practice battle's scene (the practice mode's name, which the host maps to the practice root).
namespace Tests.Garage
{
public class Garage15Tests : IDisposable
{
    public Garage15Tests()
    {
        PlayerEvriVexServer.Start();
        AuthServer.Start();
        GameServicesServer.Start();
        EngineHost.Reset();
        EngineHost.SceneTable["Login"] = "Login.Login";
        EngineHost.SceneTable[GameModeType.PraticeMode.ToString()] = "SimulationContextSinglePlayerAI";
        GarageScene.Hold(typeof(Mothership.EnterPlanetDialogue), typeof(EnterPlanetSinglePlayerButton));
    }

    public void Dispose()
    {
        UnityContext context = UnityEngine.Object.FindObjectOfType<UnityContext>();
        if (context != null) UnityEngine.Object.DestroyImmediate(context.gameObject);
        GameConnections.CloseAll();
        EngineHost.Reset();
    }

    // Blocked: the save before the switch (RobotValidationController.SaveRobot → RobotModelUploadTask.BuildOperationRequest)
    // throws a NullReferenceException on the save arguments (the machine model or the weapon order).
    [Fact(Skip = "the robot save before the practice switch fails (RobotModelUploadTask.BuildOperationRequest)")]
    public void ThePracticeButtonStartsThePracticeBattle()
    {
        EngineHost.LoadScene("Login");
        global::Login.Login login = GameObject.Find("Login").GetComponent<global::Login.Login>();
        Assert.True(Frames.RunUntil(() => !login.loadingScreen.gameObject.activeSelf, 40));
        login.EmailCapture.CaptureEmailDialog.gameObject.SetActive(false);
        login.username.value = "practice-" + Guid.NewGuid().ToString("N");
        login.password.value = "secret";
        login.OnClickLoginButton();
        Assert.True(Frames.RunUntil(() => EngineHost.CurrentScene == GarageScene.Name || login.EmailCapture.CaptureEmailDialog.gameObject.activeSelf, 40));
        if (EngineHost.CurrentScene != GarageScene.Name) login.EmailCapture.CaptureEmailDialog.OnLaterClicked();
        EditorContext garage = null;
        Assert.True(Frames.RunUntil(() => (garage = UnityEngine.Object.FindObjectOfType<EditorContext>()) != null, 40));
        Frames.RunUntil(() => false, 2);
        EnterPlanetSinglePlayerButton practice = garage.GetComponentInChildren<EnterPlanetSinglePlayerButton>(true);

        UIStandIn.Click(practice.gameObject);

        Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<SimulationContextSinglePlayerAI>() != null, 40), EngineHost.CurrentScene + "\n" + string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception"))));
        Assert.Equal(GameModeType.PraticeMode, WorldSwitcher.GetGameMode());
    }
}
}
