/// <summary>
/// Chat message that forwards every constructor argument to its base and reports its sender's name
/// through INameProvider.
/// </summary>
internal sealed class LevelRecord : ChatMessage, INameProvider
{
  public LevelRecord (string name, int index, bool flagA, bool flagB, bool flagC, bool flagD, string text, bool flagE, ChatChannelKind channelKind, int count, bool flagF) : base(name, index, flagA, flagB, flagC, flagD, text, flagE, channelKind, count, flagF)
  {
  }

  public string GetName ()
  {
    return this.sender.name;
  }
}
