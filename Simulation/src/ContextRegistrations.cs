/// <summary>
/// Registers four pairings in its constructor, each linking a mapping, message or event type to the
/// handler or listener type the factory base produces for it.
/// </summary>
internal sealed class ContextRegistrations : ListenerFactoryBase, IHandlerFactory2, ContextInterface
{
	public ContextRegistrations()
	{
		RegisterRelation<ServiceMapping, FriendChatStartedListener>();
		RegisterRelation<IChatEventListener, FriendChatResponseHandler>();
		RegisterRelation<NotificationEvent, SanctionEventHandler>();
		RegisterRelation<IMessageHandler2, FriendLeftChatHandler>();
	}
}
