using System;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests.Login
{
    /// <summary>
    /// The Steam log-in from the log-in scene's start, with a Steam user signed in: a new Steam user registers
    /// and gets in, then logs in again as a linked user; a password account links to Steam.
    /// </summary>
    public class SteamLoginTests : IDisposable
    {
        static readonly string GarageScene = ResourceStrings.Lookup(-700061715);

        public SteamLoginTests()
        {
            PlayerEvriVexServer.Start();
            AuthServer.Start();
            GameServicesServer.Start();
            GameConnections.Renew();
            Environment.SetEnvironmentVariable("STANDIN_STEAM_USER", ((ulong)System.Random.Shared.NextInt64(1, long.MaxValue)).ToString());
            RestartSteam();
        }

        public void Dispose()
        {
            GameConnections.CloseAll();
            Environment.SetEnvironmentVariable("STANDIN_STEAM_USER", null);
            RestartSteam();
        }

        /// <summary>
        /// The game starts Steam once per run: a test that changes the Steam user starts the game's wrapper anew.
        /// </summary>
        static void RestartSteam()
        {
            typeof(SteamManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        static bool RunUntil(Func<bool> condition)
        {
            return Frames.RunUntil(() => condition(), 40);
        }

        static string Errors()
        {
            lock (EngineHost.Log)
            {
                return string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error:") || l.StartsWith("Exception:")));
            }
        }

        static global::Login.Login Start()
        {
            EngineHost.Reset();
            GameScenes.Hold();
            EngineHost.LoadScene("Login");
            global::Login.Login login = GameObject.Find("Login").GetComponent<global::Login.Login>();
            Assert.True(RunUntil(() => !login.loadingScreen.gameObject.activeSelf), "the start never finished");
            return login;
        }

        static bool Open(InputDialog dialog)
        {
            return dialog.GraphicHolder.activeSelf;
        }

        /// <summary>
        /// Runs the log-in on to the garage scene, putting the email prompt off if it comes.
        /// </summary>
        static void ReachGarage(global::Login.Login login)
        {
            global::Login.EmailCaptureDialog emailDialog = login.EmailCapture.CaptureEmailDialog;
            Assert.True(RunUntil(() => EngineHost.CurrentScene == GarageScene || emailDialog.gameObject.activeSelf || login.errorDialog.isOpen), Errors());
            Assert.False(login.errorDialog.isOpen, Errors());
            if (EngineHost.CurrentScene != GarageScene)
            {
                UIStandIn.Click(GameObject.Find("LaterButton"));
            }
            Assert.True(RunUntil(() => EngineHost.CurrentScene == GarageScene), Errors());
        }

        /// <summary>
        /// Runs the log-in on to the garage scene, then starts the game again: the Steam log-in gets the account in.
        /// </summary>
        static void ReachGarageThenLogInWithSteam(global::Login.Login login, string name)
        {
            ReachGarage(login);
            GameConnections.CloseAll();

            login = Start();
            UIStandIn.Click(GameObject.Find("SteamLoginButton"));
            ReachGarage(login);
            Assert.Equal(name, Authentication.User.Instance().Username);
        }

        [Fact]
        public void ANewSteamUserRegistersThenLogsInWithSteam()
        {
            global::Login.Login login = Start();
            SteamLogin steam = login.SteamLogin;
            Assert.True(steam.SteamLoginPanel.gameObject.activeSelf);

            UIStandIn.Click(GameObject.Find("SteamLoginButton"));
            Assert.True(RunUntil(() => Open(steam.DisplayNameDialog) || login.errorDialog.isOpen), Errors());
            Assert.False(login.errorDialog.isOpen, Errors());
            string taken = "pilot-" + Guid.NewGuid().ToString("N");
            bool known = false;
            RoboAuthService.Authenticate(taken, "secret", _ => known = true, () => { }, e => Assert.Fail(e.Message));
            Assert.True(RunUntil(() => known));
            string name = "steam-" + Guid.NewGuid().ToString("N");
            foreach ((string typed, string answer) in new[] { (taken, "strDisplayNameInUse"), (name, "strNameAvailable") })
            {
                // the player clears the name field and types a name
                steam.DisplayNameDialog.Input.value = string.Empty;
                UIStandIn.Type(steam.DisplayNameDialog.Input, typed);
                Assert.True(RunUntil(() => steam.DisplayNameDialog.Message.text == StringTableBase<StringTable>.Instance.GetString(answer)));
            }
            UIStandIn.Click(steam.DisplayNameDialog.OkButton.gameObject);
            ReachGarageThenLogInWithSteam(login, name);
        }

        [Fact]
        public void APasswordAccountLinksToSteam()
        {
            global::Login.Login login = Start();
            UIStandIn.Click(GameObject.Find("UsernameLoginButton"));
            Assert.False(login.SteamLogin.SteamLoginPanel.gameObject.activeSelf);
            string name = "pilot-" + Guid.NewGuid().ToString("N");
            UIStandIn.Type(login.username, name);
            UIStandIn.Type(login.password, "secret");
            UIStandIn.Click(GameObject.Find("LoginButton"));

            SteamLogin steam = login.SteamLogin;
            Assert.True(RunUntil(() => Open(steam.PromptDialog) || login.errorDialog.isOpen), Errors());
            UIStandIn.Click(steam.PromptDialog.OkButton.gameObject);
            ReachGarageThenLogInWithSteam(login, name);
        }
    }
}
