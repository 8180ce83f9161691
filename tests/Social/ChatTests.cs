using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Chat (job 23) beyond the garage's lines and whispers (GarageChatTests): a line typed while chat still connects
// is sent once it connects.
namespace Tests.Social
{
public class ChatTests : IDisposable
{
    readonly List<IDisposable> players = new List<IDisposable>();

    public ChatTests()
    {
        GameServicesServer.Start();
        PlayerEvriVexServer.Start();
        EngineHost.Reset();
    }

    public void Dispose()
    {
        foreach (IDisposable player in players) player.Dispose();
    }

    static string[] Shown(ChatPresenterBase chat)
    {
        ChatMessage2[] messages = chat.GetChannelMessages(null);
        return messages == null ? new string[0] : messages.Select(m => m.ToString()).ToArray();
    }

    [Fact]
    public void ALineTypedWhileChatConnectsIsSentOnceConnected()
    {
        string nameB = "chat-b-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Lines heardByB = new Lines();
        ChatClient b = ChatPlayer.LogIn(nameB, heardByB);
        Frames.RunUntil(() => false, 0.5f);

        SocialPlayer a = new SocialPlayer("chat-a-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        players.Add(a);
        ChatPresenterBase chat = a.Chat;
        Assert.False(chat.IsReadyToChat());
        a.Container.Build<ChatPresenter>().SendChatMessage("early line");
        a.Start();
        Assert.True(Frames.RunUntil(() => { lock (heardByB.Said) return heardByB.Said.Any(l => l.Contains("early line")); }, 10), "the early line was lost: " + string.Join(" | ", Shown(chat)));
        b.Disconnect();
    }
}
}
