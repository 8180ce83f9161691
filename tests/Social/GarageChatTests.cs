using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Chat from the garage scene (job 23): once the garage starts, its chat joins the server channel; a line another
// player says there comes up in the garage's chat widget, a line the player types into its line and sends with
// Return reaches the other player and comes up too, and so does a whisper (one to a player not on line is
// refused with the reason). With the player's chat filter on, a filtered word in another player's
// line comes up masked, also when spelt with an alternative letter or with an ignored character inside. A
// player a moderator mutes is shown the mute's notice, and the player's lines are refused with the reason and
// reach no one.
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

    [Fact]
    public void LinesGoBothWaysBetweenTheGarageAndAnotherPlayer()
    {
        string nameA = "garage-chat-a-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        MainLevel root = GarageScene.Enter(nameA);
        GarageScene.JoinedChat(root);

        string nameB = "garage-chat-b-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Lines heardByB = JoinAsB(nameB, "hello from b");
        Assert.True(Frames.RunUntil(() => GarageScene.Shown().Any(l => l.Contains(nameB) && l.Contains("hello from b")), 10), "b's line never came up in the garage");

        GarageScene.Say("hello from the garage");
        Assert.True(Frames.RunUntil(() => { lock (heardByB.Said) return heardByB.Said.Any(l => l.Contains(nameA) && l.Contains("hello from the garage")); }, 10), "b never heard the garage's line");
        Assert.True(Frames.RunUntil(() => GarageScene.Shown().Any(l => l.Contains("hello from the garage")), 10), "the garage's chat does not show its line: " + string.Join(" | ", GarageScene.Shown()));
    }

    [Fact]
    public void AWhisperReachesItsReceiver()
    {
        string nameA = "garage-chat-a-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        MainLevel root = GarageScene.Enter(nameA);
        GarageScene.JoinedChat(root);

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
        Assert.True(Frames.RunUntil(() => GarageScene.Shown().Any(l => l.Contains(typedName)), 10), "the sent whisper is not in a's channel");

        root.container.Build<ConsoleCommandRegistry>().ExecuteCommand(ResourceStrings.Lookup(-700098438) + separator + "nobody-on-line" + separator + "anyone?");
        string notOnline = StringTableBase<StringTable>.Instance.GetString(ChatReasonCode.STR_CHAT_REASON_USER_NOT_ONLINE.ToString());
        Assert.True(Frames.RunUntil(() => GarageScene.Shown().Any(l => l.Contains(notOnline)), 10), "a whisper to a player not on line was not refused");
    }

    /// <summary>
    /// Another player who has connected, logged in and said a line in the server channel.
    /// </summary>
    Lines JoinAsB(string nameB, string line)
    {
        Lines heardByB = new Lines();
        b = ChatPlayer.LogIn(nameB, heardByB);
        Exception error = null;
        bool said = false;
        b.JoinChatChannel(ChatChannelBase.ChatChannelType.Mothership, ChatChannelBase.ChatChannelType.Mothership.ToString(), line, () => said = true, code => error = new Exception(code.ToString()), e => error = e, true);
        Assert.True(Frames.RunUntil(() => said || error != null, 20), "b's line was never answered");
        Assert.Null(error);
        return heardByB;
    }

    static bool IsOpen(GenericErrorDialogue dialogue, string header)
    {
        return dialogue != null && dialogue.isOpen && dialogue.title.text.Contains(header);
    }

    static void WriteResource(string name, string text)
    {
        Directory.CreateDirectory(Path.Combine(EngineHost.DataDir, "Resources"));
        File.WriteAllText(Path.Combine(EngineHost.DataDir, "Resources", name + ".txt"), text);
    }

    [Fact]
    public void AFilteredWordInAnotherPlayersLineComesUpMasked()
    {
        string nameA = "garage-chat-a-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        // The player's chat settings have the filter on; the game's word lists for the settings' language
        // (a word, an alternative letter, an ignored character) are among its resources.
        PlayerAccount account = GameServicesServer.State.AccountOf(nameA);
        account.ChatHidden = true;
        string language = account.ChatName;
        GarageScene.Start();
        WriteResource(ResourceStrings.Lookup(-700080075) + language + ResourceStrings.Lookup(-700080125) + language, "grumbleweed\n");
        WriteResource(ResourceStrings.Lookup(-700080075) + language + ResourceStrings.Lookup(-700080083) + language, "1 l\n");
        WriteResource(ResourceStrings.Lookup(-700080075) + language + ResourceStrings.Lookup(-700080098) + language, ".\n");
        MainLevel root = GarageScene.LogIn(nameA);
        GarageScene.JoinedChat(root);

        string nameB = "garage-chat-b-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        JoinAsB(nameB, "a grumbleweed, a grumb1eweed and a grumble.weed");
        Assert.True(Frames.RunUntil(() => GarageScene.Shown().Any(l => l.Contains(nameB) && l.Contains("a ~~~~~~~~~~~, a ~~~~~~~~~~~ and a ~~~~~~~~~~~~")), 10),
            "b's line did not come up masked: " + string.Join(" | ", GarageScene.Shown()));
    }

    [Fact]
    public void AMutedPlayersLinesAreRefusedAndReachNoOne()
    {
        string nameA = "garage-chat-a-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        MainLevel root = GarageScene.Enter(nameA);
        GarageScene.JoinedChat(root);
        Lines heardByB = JoinAsB("garage-chat-b-" + Guid.NewGuid().ToString("N").Substring(0, 8), "hello from b");

        // b, a moderator, mutes the garage's player.
        Exception error = null;
        b.SendNotice(MessageKind.Mute, nameA, e => error = e, "spamming", false, 1);
        string header = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700096363));
        Assert.True(Frames.RunUntil(() => IsOpen(UnityEngine.Object.FindObjectOfType<GenericErrorDialogue>(), header), 10), "the mute's notice never came up");
        Assert.Null(error);

        GarageScene.Say("can you hear me");
        string muted = StringTableBase<StringTable>.Instance.GetString(ChatReasonCode.STR_CHAT_REASON_MUTED.ToString());
        Assert.True(Frames.RunUntil(() => GarageScene.Shown().Any(l => l.Contains(muted)), 10), "the muted player's line was not refused");
        Assert.DoesNotContain(GarageScene.Shown(), l => l.Contains("can you hear me"));
        lock (heardByB.Said) Assert.DoesNotContain(heardByB.Said, l => l.Contains("can you hear me"));
    }
}
}
