/// <summary>
/// The web services' event registry: events arriving on the web-services connection go to the
/// handlers made by the given factory.
/// </summary>
internal sealed class GameStateInstance : NetworkEventHandler, DialogueContext
{
    public GameStateInstance(AtaDependencyContainer handlerFactory)
        : base(handlerFactory, ProfileServiceSingleton.Instance().GetClient())
    {
    }
}
