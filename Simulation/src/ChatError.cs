/// <summary>
/// Chat error response whose level is read back as a ChatReasonCode.
/// </summary>
internal sealed class ChatError : ResponseData
{
	public ChatError(string message, string detail, int level)
		: base(message, detail, level)
	{
	}

	public ChatReasonCode GetReasonCode()
	{
		// Direct cast; a level without a matching enum member still converts.
		return (ChatReasonCode)GetLevel();
	}
}
