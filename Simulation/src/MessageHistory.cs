/*
 * Keeps a bounded, oldest-first log of one channel's chat messages and passes each new one to an
 * optional listener held by weak reference. The constructor registers this object with the client
 * under the channel name, HandleMessage feeds Record, and GetRecentMessages returns a copy of the
 * log.
 */
using System.Collections.Generic;

using Svelto.DataStructures;

internal sealed class MessageHistory : IMessageHandler
{
	public MessageHistory(IServiceClient client, string channelName, ChatChannelBase.ChatChannelType channelType)
	{
		this.mClient = client;
		this.mChannelName = channelName;
		this.SetConfig(channelType);
		this.mClient.SendMessageTo(channelName, this);
	}

	internal ChatChannelBase.ChatChannelType GetConfig()
	{
		return this.mChannelType;
	}

	private void SetConfig(ChatChannelBase.ChatChannelType channelType)
	{
		this.mChannelType = channelType;
	}

	public void Record(ChatMessage2 message)
	{
		this.mMessages.Enqueue(message);
		// The trim runs after the enqueue, so the queue holds at most 29 messages after Record: at
		// 29 entries, adding one makes 30 and the oldest is dropped.
		if (this.mMessages.Count >= 30)
		{
			this.mMessages.Dequeue();
		}
		if (this.mListener != null)
		{
			IMessageHandler listener = this.mListener.Target;
			if (listener != null)
			{
				listener.HandleMessage(message, this);
			}
		}
	}

	public void Leave()
	{
		if (this.mClient != null)
		{
			this.mClient.RemoveFriend(this.mChannelName);
		}
	}

	public List<ChatMessage2> GetRecentMessages()
	{
		return new List<ChatMessage2>(this.mMessages);
	}

	public void HandleMessage(ChatMessage2 message, object sender)
	{
		this.Record(message);
	}

	public void ClearListener(IMessageHandler listener)
	{
		// The argument is ignored; whatever listener is set gets cleared.
		this.mListener = null;
	}

	public void SetListener(IMessageHandler listener)
	{
		this.mListener = new WeakReference<IMessageHandler>(listener);
	}

	private string mChannelName;

	private IServiceClient mClient;

	private WeakReference<IMessageHandler> mListener;

	private ChatChannelBase.ChatChannelType mChannelType;

	private Queue<ChatMessage2> mMessages = new Queue<ChatMessage2>();
}
