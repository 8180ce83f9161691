using System;
using System.Linq;
using Xunit;

// Chat beyond the garage's lines and whispers (GarageChatTests): a line the garage's chat is handed
// while it still connects (what its widget hands on when the player presses enter) is sent once it connects.
namespace Tests.Social
{
public class ChatTests : IDisposable
{
    ChatClient b;

    public void Dispose()
    {
        if (b != null) b.Disconnect();
        GameConnections.CloseAll();
    }

    [Fact]
    public void ALineTypedWhileChatConnectsIsSentOnceConnected()
    {
        // The garage's chat starts connecting as the garage wakes, and its lines need the player's level, which
        // comes about as soon: the log-in is made again (up to five times) until the level comes first.
        Lines heardByB = null;
        MainLevel root = null;
        for (int attempt = 0; attempt < 5 && (root == null || root.container.Build<ChatPresenterBase>().IsReadyToChat()); attempt++)
        {
            if (b != null) b.Disconnect();
            GameConnections.CloseAll();
            GarageScene.Start();
            heardByB = new Lines();
            b = ChatPlayer.LogIn("chat-b-" + Guid.NewGuid().ToString("N").Substring(0, 8), heardByB);
            root = GarageScene.LogInUntilTheGarageWakes("chat-a-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            bool levelKnown = false;
            root.container.Build<IPlayerLevel>().OnPlayerLevelChanged(level => levelKnown = true);
            Assert.True(Frames.RunUntil(() => levelKnown, 10), "the player's level never came");
        }
        Assert.False(root.container.Build<ChatPresenterBase>().IsReadyToChat(), "the garage's chat always connected before the player's level came");

        root.container.Build<ChatPresenter>().SendChatMessage("early line");
        Assert.True(Frames.RunUntil(() => { lock (heardByB.Said) return heardByB.Said.Any(l => l.Contains("early line")); }, 10), "the early line was lost");
    }
}
}
