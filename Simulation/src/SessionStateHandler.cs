/// <summary>
/// Chat presenter that cannot send chat: CanChat returns false, only global chat is enabled, and
/// team sending throws. After injection it runs SetupChat. When ready it creates a default channel
/// in the channel list, attaches itself to it, and keeps it for SendGlobal's selection and
/// ResetChannel's removal.
/// </summary>
internal sealed class SessionStateHandler : ChatPresenterBase, IDependencyAware
{
	private ChatChannelBase channel;

	public SessionStateHandler()
	{
	}

	void IDependencyAware.OnDependenciesInjected()
	{
		SetupChat();
	}

	internal override bool CanChat()
	{
		return false;
	}

	protected override void OnReady()
	{
		ChatChannelBase newChannel = ChannelList.AddDefaultEntity();
		newChannel.AddChild(this);
		channel = newChannel;
	}

	protected override void ResetChannel()
	{
		ChannelList.Remove(channel, true);
	}

	protected override void SendGlobal()
	{
		SelectChannel(channel);
	}

	protected override void SendTeam()
	{
		throw new System.Exception(ResourceStrings.Lookup(-700158746));
	}

	protected override bool IsGlobalEnabled()
	{
		return true;
	}

	protected override bool IsTeamEnabled()
	{
		return false;
	}

	protected override bool IsSimulationTeamed()
	{
		return false;
	}
}
