internal sealed class TaggedRequest : ChatMessage2
{
	public readonly bool isTagged;

	public TaggedRequest(string machineId, bool isTagged)
		: base(machineId)
	{
		this.isTagged = isTagged;
	}

	/// <summary>
	/// Marked neither cacheable nor persistent.
	/// </summary>
	public override bool CanStart()
	{
		return false;
	}

	public override bool CanStop()
	{
		return false;
	}
}
