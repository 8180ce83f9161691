/*
 * Chat presenter for a simulation room, with one channel that serves both team and global modes.
 * Once ready, it builds a room key by hashing three MachineRegistry values, waits for the room
 * service, stores the player group as the room id, and creates and selects the channel. Switching
 * modes only flips teamMode and then reselects the channel or refreshes the toggles; teamMode then
 * decides whether outgoing messages are queued or sent.
 */
using System;
using Svelto.IoC;

internal sealed class SimulationRoomState : ChatPresenterBase, IDependencyAware
{
	void IDependencyAware.OnDependenciesInjected()
	{
		this.SetupChat();
	}

	[Inject]
	internal TargetRegistry RoomService
	{
		private get
		{
			return this.roomService;
		}
		set
		{
			this.roomService = value;
		}
	}

	public override ChatType DefaultChatType()
	{
		return ChatType.Team;
	}

	internal override bool CanChat()
	{
		// Chat is allowed only while this presenter's own channel is the selected one.
		return this.channel != null && this.currentChannel != null && this.currentChannel == this.channel;
	}

	protected override void OnReady()
	{
		string roomKey = StringUtil.CalculateMD5Hash(MachineRegistry.DefaultName + ResourceStrings.Lookup(-700094061) + MachineRegistry.InvalidId + ResourceStrings.Lookup(-700094061) + MachineRegistry.DefaultKey);
		this.RoomService.OnReady(delegate()
		{
			this.roomId = this.RoomService.GetPlayerGroup();
			this.channel = this.CreateChannel(ChatChannelBase.ChatChannelType.Simulation, roomKey, this.roomId);
			this.SelectChannel(this.channel);
		});
	}

	internal bool HasRoomId(int id)
	{
		// roomId is -1 until the room service reports ready.
		return this.roomId == id;
	}

	protected override void ResetChannel()
	{
		this.ChannelList.Remove(this.channel, true);
		this.channel = null;
	}

	protected override void SendGlobal()
	{
		if (this.channel == null)
		{
			Utility.Console.LogWarning(ResourceStrings.Lookup(-700158813));
			return;
		}
		// Global and team use the same channel and differ only in this flag, so the toggles are
		// refreshed when the channel is already selected.
		this.teamMode = false;
		if (this.currentChannel != this.channel)
		{
			this.SelectChannel(this.channel);
			return;
		}
		this.ChatView.SetToggles(this.HasPlatoonChannel(), this.FriendChannels.GetUsedSlots());
	}

	protected override void SendTeam()
	{
		if (this.channel == null)
		{
			Utility.Console.LogWarning(ResourceStrings.Lookup(-700158813));
			return;
		}
		this.teamMode = true;
		if (this.currentChannel != this.channel)
		{
			this.SelectChannel(this.channel);
			return;
		}
		this.ChatView.SetToggles(this.HasPlatoonChannel(), this.FriendChannels.GetUsedSlots());
	}

	protected override bool IsGlobalEnabled()
	{
		return this.channel != null;
	}

	protected override bool IsTeamEnabled()
	{
		return this.channel != null;
	}

	protected override void SendChatMessage(string sender, string message)
	{
		// Team mode routes messages through the base queue instead of sending them directly.
		if (this.teamMode)
		{
			base.QueueChatMessage(sender, message);
			return;
		}
		base.SendChatMessage(sender, message);
	}

	protected override bool IsSimulationTeamed()
	{
		return this.teamMode;
	}

	private ChatChannelBase channel;

	private TargetRegistry roomService;

	private bool teamMode = true;

	private int roomId = -1;
}
