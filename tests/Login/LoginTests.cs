using System;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Tests.Login
{
    /// <summary>
    /// The log-in scene from the program's start, on the stand-in servers: the start, showing the build's version
    /// with its dialogs hidden, a log-in that reaches the garage scene, a wrong password or an older build than the
    /// servers' latest refused with the error dialog.
    /// </summary>
    public class LoginTests : IDisposable
    {
        static readonly string GarageScene = ResourceStrings.Lookup(-700061715);

        public LoginTests()
        {
            PlayerEvriVexServer.Start();
            AuthServer.Start();
            GameServicesServer.Start();
            GameConnections.Renew();
            EngineHost.Reset();
            GameScenes.Hold();
        }

        public void Dispose()
        {
            GameConnections.CloseAll();
        }

        static bool RunUntil(Func<bool> condition)
        {
            return Frames.RunUntil(() => condition(), 40);
        }

        /// <summary>
        /// Loads the log-in scene and runs it until the configuration is in and the log-in panel is up.
        /// </summary>
        static global::Login.Login Start()
        {
            EngineHost.LoadScene("Login");
            global::Login.Login login = GameObject.Find("Login").GetComponent<global::Login.Login>();
            Assert.True(RunUntil(() => !login.loadingScreen.gameObject.activeSelf), "the start never finished");
            return login;
        }

        static void ClickLogIn(global::Login.Login login, string name, string password)
        {
            UIStandIn.Type(login.username, name);
            UIStandIn.Type(login.password, password);
            UIStandIn.Click(GameObject.Find("LoginButton"));
        }

        static string[] Errors()
        {
            lock (EngineHost.Log)
            {
                return EngineHost.Log.FindAll(l => l.StartsWith("Error:") || l.StartsWith("Exception:")).ToArray();
            }
        }

        [Fact]
        public void TheLogInSceneStartsWithoutErrors()
        {
            global::Login.Login login = Start();
            EngineHost.RunFrames(10);

            Assert.Empty(Errors());
            Assert.Equal("Version: 1.0.1", login.version.text);
            Assert.False(login.errorDialog.isOpen);
            Assert.False(login.errorDialog.graphicHolder.activeSelf);
            Assert.False(login.EmailCapture.CaptureEmailDialog.gameObject.activeSelf);
        }

        [Fact]
        public void ALogInReachesTheGarageScene()
        {
            global::Login.Login login = Start();
            global::Login.EmailCaptureDialog emailDialog = login.EmailCapture.CaptureEmailDialog;
            ClickLogIn(login, "pilot-" + Guid.NewGuid().ToString("N"), "secret");

            Assert.True(RunUntil(() => EngineHost.CurrentScene == GarageScene || emailDialog.gameObject.activeSelf || login.errorDialog.isOpen));
            Assert.False(login.errorDialog.isOpen, string.Join("\n", Errors()));
            if (EngineHost.CurrentScene != GarageScene)
            {
                UIStandIn.Click(GameObject.Find("LaterButton"));
            }

            Assert.True(RunUntil(() => EngineHost.CurrentScene == GarageScene), string.Join("\n", Errors()));
        }

        [Fact]
        public void AWrongPasswordIsRefusedWithTheErrorDialog()
        {
            global::Login.Login login = Start();
            string name = "pilot-" + Guid.NewGuid().ToString("N");
            bool known = false;
            RoboAuthService.Authenticate(name, "right", _ => known = true, () => { }, e => Assert.Fail(e.Message));
            Assert.True(RunUntil(() => known));

            ClickLogIn(login, name, "wrong");

            Assert.True(RunUntil(() => login.errorDialog.isOpen));
            Assert.Equal("Failed to Authenticate player", login.errorDialog.bodyText.text);
            Assert.Equal("Login", EngineHost.CurrentScene);
        }

        [Fact]
        public void ABuildOlderThanTheServersLatestIsRefusedWithTheErrorDialog()
        {
            Environment.SetEnvironmentVariable("STANDIN_LATEST_BUILD", "2");
            try
            {
                global::Login.Login login = Start();
                ClickLogIn(login, "pilot-" + Guid.NewGuid().ToString("N"), "secret");

                Assert.True(RunUntil(() => login.errorDialog.isOpen || EngineHost.CurrentScene == GarageScene));
                Assert.Equal("Login", EngineHost.CurrentScene);
            }
            finally
            {
                Environment.SetEnvironmentVariable("STANDIN_LATEST_BUILD", null);
            }
        }

        [Fact]
        public void MaintenanceStopsTheStartWithTheErrorDialog()
        {
            Environment.SetEnvironmentVariable("STANDIN_MAINTENANCE", "1");
            try
            {
                global::Login.Login login = Start();

                Assert.True(RunUntil(() => login.errorDialog.isOpen));
            }
            finally
            {
                Environment.SetEnvironmentVariable("STANDIN_MAINTENANCE", null);
            }
        }
    }
}
