using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// Locks a game mode until the ranking reaches a threshold fetched from the server.
/// </summary>
internal sealed class RankingAvailabilityGate : IWaitForFrameworkInitialization
{
    [Inject]
    public IServiceRequestFactory RequestFactory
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

    [Inject]
    public RobotStateBuilder ProfileProvider
    {
        private get
        {
            return profileProvider;
        }

        set
        {
            profileProvider = value;
        }
    }

    /// <summary>
    /// Always false until the threshold has loaded, because it starts at uint.MaxValue.
    /// </summary>
    public bool IsRankingSufficient()
    {
        var state = ProfileProvider.BuildRobotState();
        return state.Tick >= rankingThreshold;
    }

    public GameModeAvailabilityState GetAvailabilityState()
    {
        var state = ProfileProvider.BuildRobotState();
        if (state.Tick < rankingThreshold)
        {
            return GameModeAvailabilityState.RankingTooLowLocked;
        }

        return GameModeAvailabilityState.Enabled;
    }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        var rankingTresholdAnswer = new ServiceAnswer<uint[]>(result =>
        {
            // The threshold is the second element of the league parameters. A shorter array
            // throws.
            rankingThreshold = result[1];
        }, err => {
            RemoteLogger.LogErrorWithDefaults(err.errorBody, null, null, null);
            Utility.Console.LogError(err.errorBody);
        });

        var request = RequestFactory.Create<GetLeagueParametersRequest>().SetAnswer(rankingTresholdAnswer);
        request.Execute();
    }

    private IServiceRequestFactory requestFactory;
    private RobotStateBuilder profileProvider;
    /// <summary>
    /// Stays at max on error, keeping the mode locked.
    /// </summary>
    private uint rankingThreshold = uint.MaxValue;
}
