using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// Closes the single-player battle's account with the single-player service: when the battle's
/// framework is destroyed (the player leaves or the battle ends), the service is told the game
/// ended.
/// </summary>
internal sealed class ResourceLedger : IWaitForFrameworkDestruction
{
    [Inject]
    internal IRelationFactory SinglePlayerRequests { private get; set; }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        SinglePlayerRequests.Create<ISimpleRequest>().SetAnswer(new ServiceAnswer(OnFailed)).Execute();
    }

    void OnFailed(ServiceBehaviour behaviour)
    {
        Utility.Console.LogWarning("ResourceLedger: the single-player service was not told the game ended");
    }
}
