using System.Reflection;
using Xunit;

namespace Tests.Garage
{
    // A garage test's player: signed in afresh, so the game services answer from this player's account. The
    // profile connection keeps the name of the first player the program had (one player a run), so it is
    // dropped and made again under the new player's name.
    static class GaragePlayer
    {
        public static void SignIn(string user)
        {
            GameConnections.CloseAll();
            typeof(ConnectionBase).GetField("client", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ProfileServiceSingleton.Instance(), null);
            AchievementTracker.SetBuild("test", user);
            bool connected = false;
            ServiceLocator.GetInstance().BasicConnect(user, "secret", c => connected = true, e => Assert.Fail(e.Message));
            Assert.True(Frames.RunUntil(() => connected, 20), "not connected");
        }
    }
}
