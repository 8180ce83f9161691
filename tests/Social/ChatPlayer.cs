using System;
using System.Collections.Generic;
using Xunit;

namespace Tests.Social
{
    // Another player's chat: the game's chat client under that player's name, connected and logged in, with the
    // lines it hears in the server channel.
    sealed class Lines : IMessageHandler
    {
        public readonly List<string> Said = new List<string>();
        public void HandleMessage(ChatMessage2 message, object context) { lock (Said) Said.Add(message.ToString()); }
    }

    static class ChatPlayer
    {
        public static ChatClient LogIn(string name, Lines heard)
        {
            ChatClient client = new ChatClient(name);
            client.SendMessageTo(ChatChannelBase.ChatChannelType.Mothership.ToString(), heard);
            Exception error = null;
            client.Connect(e => error = e);
            Assert.True(Frames.RunUntil(() => client.IsConnectedToChat() || error != null, 20), name + " never connected");
            client.LoginWithName(name, e => error = e);
            return client;
        }
    }
}
