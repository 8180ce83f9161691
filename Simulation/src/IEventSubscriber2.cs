/// <summary>
/// Handler of a pushed room message: the text it carries.
/// </summary>
internal interface IEventSubscriber2 : IEventHandler<string>, IEventHandler2
{
}
