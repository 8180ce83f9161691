/// <summary>
/// A whisper received from another player.
/// </summary>
internal sealed class PrivateMessage : ChatMessage2, INameProvider
{
    private readonly string sender;

    public PrivateMessage(string sender, string text)
        : base(text)
    {
        this.sender = sender;
    }

    public string GetName()
    {
        return sender;
    }

    public override string ToString()
    {
        return sender + ": " + GetLabel();
    }
}
