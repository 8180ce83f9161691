using System;
using System.Linq;
using Xunit;

// Chat (job 23) beyond the garage's lines and whispers (GarageChatTests): a line the garage's chat is handed
// while it still connects is sent once it connects.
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
        GarageScene.Start();
        string nameB = "chat-b-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Lines heardByB = new Lines();
        b = ChatPlayer.LogIn(nameB, heardByB);

        MainLevel root = GarageScene.LogInUntilTheGarageWakes("chat-a-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        // The chat strips a low level's lines, so the player's level is known before anything is typed.
        bool levelKnown = false;
        root.container.Build<IPlayerLevel>().OnPlayerLevelChanged(level => levelKnown = true);
        Assert.True(Frames.RunUntil(() => levelKnown, 10), "the player's level never came");
        Assert.False(root.container.Build<ChatPresenterBase>().IsReadyToChat());
        root.container.Build<ChatPresenter>().SendChatMessage("early line");
        Assert.True(Frames.RunUntil(() => { lock (heardByB.Said) return heardByB.Said.Any(l => l.Contains("early line")); }, 10), "the early line was lost");
    }
}
}
