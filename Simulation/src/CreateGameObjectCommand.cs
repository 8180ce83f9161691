/// <summary>
/// Builds one game object from a fixed resource name each time it executes.
/// </summary>
internal sealed class CreateGameObjectCommand : Svelto.Command.ICommand
{
    [Svelto.IoC.Inject]
    internal Svelto.Factories.IGameObjectFactory GameObjectFactory
    {
        private get
        {
            return gameObjectFactory;
        }

        set
        {
            gameObjectFactory = value;
        }
    }

    public void Execute()
    {
        BuildObject();
    }

    private void BuildObject()
    {
        GameObjectFactory.Build(ResourceStrings.Lookup(-700109489));
    }

    private Svelto.Factories.IGameObjectFactory gameObjectFactory;
}
