/// <summary>
/// A chat line said by a player: the sender's details and the text.
/// </summary>
internal abstract class ChatMessage : ChatMessage2
{
    /// <summary>
    /// The sender: its name, and acik the first flag given with it.
    /// </summary>
    internal struct Sender
    {
        public string name;
        public bool acik;
    }

    public readonly Sender sender;

    protected ChatMessage(string senderName, int senderId, bool flagA, bool flagB, bool flagC, bool flagD, string text, bool flagE, ChatChannelKind channelKind, int count, bool flagF)
        : base(text)
    {
        sender.name = senderName;
        sender.acik = flagA;
    }

    public override string ToString()
    {
        return sender.name + ": " + GetLabel();
    }
}
