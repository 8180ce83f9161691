using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Photon operation that exchanges robot colour maps; the local robot's map is kept in step with
/// the server copy.
/// </summary>
sealed class SyncColorMapRequest : ServiceRequestBase, IAnswerOnComplete<ResourceDictionaryHolder>, IServiceRequest<RobotMap>, IOperationRequest2, IServiceRequest
{
    Dictionary<string, string> _robotNames;
    AssetHandle _localRobot;

    public SyncColorMapRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700086652), 3)
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<ResourceDictionaryHolder> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override byte GetOperationCode()
    {
        return 36;
    }

    protected override void HandleResponse(OperationResponse response)
    {
        var answer = serviceAnswer as IServiceAnswer<ResourceDictionaryHolder>;
        // Parameter 39 holds colour maps keyed by robot key; the request sends names under
        // parameter 38.
        var colorMaps = response.Parameters[39] as IDictionary<string, byte[]>;

        // A server copy of the local map overwrites the cached garage slot, otherwise the cached
        // map is added to the result.
        if (colorMaps.ContainsKey(_localRobot.GetKey()))
        {
            Utility.Console.LogWarning(ResourceStrings.Lookup(-700086559));
            CachedGameData.garageSlots[CachedGameData.itemIds[0]].colorMap = colorMaps[_localRobot.GetKey()];
        }
        else
        {
            colorMaps[_localRobot.GetKey()] = CachedGameData.garageSlots[CachedGameData.itemIds[0]].colorMap;
        }

        var result = new ResourceDictionaryHolder();
        result.ResourcesByName = colorMaps;
        answer.succeed(result);
    }

    protected override OperationRequest BuildOperationRequest()
    {
        var request = new OperationRequest();
        request.OperationCode = GetOperationCode();

        // Copies the names so removing the player does not change _robotNames, which later
        // requests reuse.
        var robotNames = new Dictionary<string, string>(_robotNames);
        if (CachedGameData.garageSlots[CachedGameData.itemIds[0]].colorMap != null)
        {
            // When a local colour map is already cached, the player is left out of the request.
            robotNames.Remove(ServiceLocator.GetInstance().GetUserName());
        }

        var parameters = new Dictionary<byte, object>();
        parameters[38] = robotNames;
        request.Parameters = parameters;
        return request;
    }

    public void Inject(RobotMap robotMap)
    {
        _robotNames = new Dictionary<string, string>();
        foreach (KeyValuePair<string, AssetHandle> robot in robotMap.Robots)
        {
            string key = robot.Value.GetKey();
            _robotNames[key] = robot.Value.displayName;
        }
        // The local robot is looked up by the upper-cased player name, so RobotMap keys must be
        // upper case.
        _localRobot = robotMap.Robots[ServiceLocator.GetInstance().GetUserName().ToUpper()];
    }
}
