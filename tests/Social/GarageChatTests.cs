using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Chat from the garage scene (job 23): once the garage starts, its chat joins the server channel; a line another
// player says there comes up in the garage's channel, a line typed into the garage's chat (what the chat widget
// hands on when the player presses enter) reaches the other player, and so does a whisper.
namespace Tests.Social
{
public class GarageChatTests : IDisposable
{
    ChatClient b;

    public void Dispose()
    {
        if (b != null) b.Disconnect();
        GameConnections.CloseAll();
    }

    sealed class Lines : IMessageHandler
    {
        public readonly List<string> Said = new List<string>();
        public void HandleMessage(ChatMessage2 message, object context) { lock (Said) Said.Add(message.ToString()); }
    }

    static string[] Shown(ChatPresenterBase chat)
    {
        ChatMessage2[] messages = chat.GetChannelMessages(null);
        return messages == null ? new string[0] : messages.Select(m => m.ToString()).ToArray();
    }

    [Fact]
    public void LinesGoBothWaysBetweenTheGarageAndAnotherPlayer()
    {
        string nameA = "garage-chat-a-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        MainLevel root = GarageScene.Enter(nameA);
        ChatPresenterBase chat = root.container.Build<ChatPresenterBase>();
        Assert.True(Frames.RunUntil(() => chat.IsLoaded() && chat.HasChannelOfType(ChatChannelBase.ChatChannelType.Mothership), 20), "the garage's chat never joined the server channel");

        string nameB = "garage-chat-b-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        b = new ChatClient(nameB);
        Lines heardByB = new Lines();
        b.SendMessageTo(ChatChannelBase.ChatChannelType.Mothership.ToString(), heardByB);
        Exception error = null;
        b.Connect(e => error = e);
        Assert.True(Frames.RunUntil(() => b.IsConnectedToChat() || error != null, 20), "b never connected");
        b.LoginWithName(nameB, e => error = e);
        bool said = false;
        b.JoinChatChannel(ChatChannelBase.ChatChannelType.Mothership, ChatChannelBase.ChatChannelType.Mothership.ToString(), "hello from b", () => said = true, code => error = new Exception(code.ToString()), e => error = e, true);
        Assert.True(Frames.RunUntil(() => said || error != null, 20), "b's line was never answered");
        Assert.Null(error);
        Assert.True(Frames.RunUntil(() => Shown(chat).Any(l => l.Contains(nameB) && l.Contains("hello from b")), 10), "b's line never came up in the garage");

        root.container.Build<ChatPresenter>().SendChatMessage("hello from the garage");
        Assert.True(Frames.RunUntil(() => { lock (heardByB.Said) return heardByB.Said.Any(l => l.Contains(nameA) && l.Contains("hello from the garage")); }, 10), "b never heard the garage's line");
    }

    [Fact]
    public void AWhisperReachesItsReceiver()
    {
        string nameA = "garage-chat-a-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        MainLevel root = GarageScene.Enter(nameA);
        ChatPresenterBase chat = root.container.Build<ChatPresenterBase>();
        Assert.True(Frames.RunUntil(() => chat.IsLoaded() && chat.HasChannelOfType(ChatChannelBase.ChatChannelType.Mothership), 20), "chat never joined the server channel");

        // The console splits at the hidden separator token but skips one character of it (the game's separator is
        // one character), so the token's rest leads the receiver's name and the text.
        string separator = ResourceStrings.Lookup(-700094770);
        string typedName = "whispered-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        b = new ChatClient(separator.Substring(1) + typedName);
        Lines heardByB = new Lines();
        b.SendMessageTo(ChatChannelBase.ChatChannelType.Mothership.ToString(), heardByB);
        Exception error = null;
        b.Connect(e => error = e);
        Assert.True(Frames.RunUntil(() => b.IsConnectedToChat() || error != null, 20), "b never connected");

        root.container.Build<ConsoleCommandRegistry>().ExecuteCommand(ResourceStrings.Lookup(-700098438) + separator + typedName + separator + "psst");
        Assert.True(Frames.RunUntil(() => { lock (heardByB.Said) return heardByB.Said.Any(l => l.Contains(nameA) && l.Contains("psst")); }, 10), "b never got the whisper");
        Assert.True(Frames.RunUntil(() => Shown(chat).Any(l => l.Contains(typedName)), 10), "the sent whisper is not in a's channel");
    }
}
}
