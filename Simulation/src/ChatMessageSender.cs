/*
 * Sends a chat message as a service request and reports the outcome to the injected chat window.
 * Each send gets its own ChatSendContext holding the message and this sender. On success its
 * handler adds the message as a sent whisper, and on failure it shows a localized error text.
 */
using System;
using Svelto.ServiceLayer;

internal sealed class ChatMessageSender
{
	private RequestFactoryProxy requestFactory;

	private ChatPresenterBase chatWindow;

	public ChatMessageSender()
	{
	}

	[Svelto.IoC.Inject]
	internal RequestFactoryProxy RequestFactory
	{
		private get
		{
			return requestFactory;
		}
		set
		{
			requestFactory = value;
		}
	}

	[Svelto.IoC.Inject]
	internal ChatPresenterBase ChatWindow
	{
		private get
		{
			return chatWindow;
		}
		set
		{
			chatWindow = value;
		}
	}

	public void SendChatMessage(LocalizedTextItem message)
	{
		ChatSendContext context = new ChatSendContext();
		context.message = message;
		context.owner = this;
		RequestFactoryProxy factory = RequestFactory;
		AuthCredentials credentials = new AuthCredentials();
		// The credentials carry the message's Label() as Name and its GetLabel() as Value.
		credentials.Name = context.message.Label();
		credentials.Value = context.message.GetLabel();
		IInjectable request = ((IServiceRequestFactory)factory).Create<IInjectable, AuthCredentials>(credentials);
		request.SetAnswer(new ServiceAnswer(new Action(context.OnSent), new Action<ServiceBehaviour>(context.OnFailed))).Execute();
	}

	private void ShowChatError(ChatError error)
	{
		// The string table key is the ChatReasonCode enum name of the error's reason code.
		string text = StringTableBase<StringTable>.Instance.GetString(Enum.GetName(typeof(ChatReasonCode), error.GetReasonCode()));
		ChatWindow.ShowMessage(text);
	}

	private sealed class ChatSendContext
	{
		internal LocalizedTextItem message;

		internal ChatMessageSender owner;

		public ChatSendContext()
		{
		}

		internal void OnSent()
		{
			owner.ChatWindow.AddSentWhisper(message);
		}

		internal void OnFailed(ServiceBehaviour behaviour)
		{
			// The request fails only with its own ChatError, so the cast always succeeds.
			owner.ShowChatError(behaviour as ChatError);
		}
	}
}
