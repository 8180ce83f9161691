/*
 * Chat presenter for a solo simulation: once ready, it creates and selects one simulation channel
 * keyed by the same MachineRegistry hash, with room id -1. Chatting is never allowed, team mode is
 * reported as disabled and not teamed, and global only reselects the channel when another one is
 * current.
 */
using System;

internal sealed class SoloSimulationChat : ChatPresenterBase, IDependencyAware
{
	void IDependencyAware.OnDependenciesInjected()
	{
		this.SetupChat();
	}

	internal override bool CanChat()
	{
		return false;
	}

	protected override void OnReady()
	{
		string roomKey = StringUtil.CalculateMD5Hash(MachineRegistry.DefaultName + ResourceStrings.Lookup(-700094061) + MachineRegistry.InvalidId + ResourceStrings.Lookup(-700094061) + MachineRegistry.DefaultKey);
		this.CreateSimulationChannel(roomKey);
	}

	private void CreateSimulationChannel(string roomKey)
	{
		ChatChannelBase created = this.CreateChannel(ChatChannelBase.ChatChannelType.Simulation, roomKey, -1);
		this.channel = created;
		this.SelectChannel(this.channel);
	}

	protected override void ResetChannel()
	{
		this.ChannelList.Remove(this.channel, true);
	}

	protected override void SendGlobal()
	{
		if (this.channel == null)
		{
			Utility.Console.LogWarning(ResourceStrings.Lookup(-700158813));
			return;
		}
		if (this.currentChannel != this.channel)
		{
			this.SelectChannel(this.channel);
		}
	}

	protected override void SendTeam()
	{
		// Always throws; IsTeamEnabled returns false, so team mode is never reported as enabled.
		throw new Exception(ResourceStrings.Lookup(-700154426));
	}

	protected override bool IsGlobalEnabled()
	{
		return this.channel != null;
	}

	protected override bool IsTeamEnabled()
	{
		return false;
	}

	protected override bool IsSimulationTeamed()
	{
		return false;
	}

	private ChatChannelBase channel;
}
