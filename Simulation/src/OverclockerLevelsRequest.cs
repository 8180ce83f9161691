/*
 * Loads per-entry overclocker settings, from a global cache once they are loaded and otherwise
 * from the server. Execute answers from CachedGameData.overclockerLevels when it is set and skips
 * the request. Otherwise the base class sends the request built here, and HandleResponse parses
 * the reply into a dictionary keyed by the reply's keys converted to uint, stores it in the cache
 * and marks the task complete. Answers always receive a fresh dictionary from cloned, never the
 * cached one.
 */
using System;
using System.Collections.Generic;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class OverclockerLevelsRequest : ServerRequest, IAnswerOnComplete<Dictionary<uint, OverclockerLevelData>>, IOverclockerLevelsRequest, ITask
{
    private Action<bool> final;
    private bool doned;
    private float progressionRange;

    public OverclockerLevelsRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700169685), 0)
    {
    }

    public bool isDone { get { return doned; } private set { doned = value; } }
    public float progress { get { return progressionRange; } private set { progressionRange = value; } }

    public IAbstractTask OnComplete(Action<bool> act)
    {
        final += act;
        return this;
    }

    protected override byte GetOperationCode() { return 53; }

    public IServiceRequest SetAnswer(IServiceAnswer<Dictionary<uint, OverclockerLevelData>> answer)
    {
        // The answer is only stored here; it is read in Execute's cached path and in fire.
        serviceAnswer = answer;
        return this;
    }

    protected override ExitGames.Client.Photon.OperationRequest BuildOperationRequest()
    {
        // The request carries no parameters, only the operation code.
        return new ExitGames.Client.Photon.OperationRequest
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = GetOperationCode(),
        };
    }

    public override void Execute()
    {
        // On a cache hit the answer gets a copy and the listeners are told true at once, with no
        // server round trip.
        if(CachedGameData.overclockerLevels != null)
        {
            if(serviceAnswer as IServiceAnswer<Dictionary<uint, OverclockerLevelData>> != null && (serviceAnswer as IServiceAnswer<Dictionary<uint, OverclockerLevelData>>).succeed != null)
            {
                (serviceAnswer as IServiceAnswer<Dictionary<uint, OverclockerLevelData>>).succeed(cloned());
            }

            complete();
            return;
        }
        base.Execute();
    }

    //Check the data retrieved from the Photon server and cache it after parsing them into Dictionary.
    protected override void HandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        ExitGames.Client.Photon.Hashtable item;
        Dictionary<uint, OverclockerLevelData> levelsData = new Dictionary<uint, OverclockerLevelData>();
		
        // Parameter 1 must map string keys to hashtables of named settings. A different type makes
        // the cast throw.
        Dictionary<string, ExitGames.Client.Photon.Hashtable> data2 = (Dictionary<string, ExitGames.Client.Photon.Hashtable>)response.Parameters[(byte)1];
        foreach(KeyValuePair<string, ExitGames.Client.Photon.Hashtable> data1 in data2)
        {
            item = data1.Value;
			
            // Keys must be numeric text, since Convert.ToUInt32 throws on anything else. Two keys
            // such as "1" and "01" convert to the same uint, so Add throws for the second one.
            uint num = Convert.ToUInt32(data1.Key);
            // Each setting is looked up by name and converted with Convert, so integer or double
            // values from the reply become uint or float.
            uint maxLevel = Convert.ToUInt32(item[ResourceStrings.Lookup(-700169720)]);
            float pushText = Convert.ToSingle(item[ResourceStrings.Lookup(-700169618)]);
            float pushText_lv2 = Convert.ToSingle(item[ResourceStrings.Lookup(-700169636)]);
            float pushText_lv3 = Convert.ToSingle(item[ResourceStrings.Lookup(-700169653)]);
            float pushTill = Convert.ToSingle(item[ResourceStrings.Lookup(-700087717)]);
            float transformSpeed = Convert.ToSingle(item[ResourceStrings.Lookup(-700169288)]);
            float transformSpeed_lv2 = Convert.ToSingle(item[ResourceStrings.Lookup(-700169323)]);
            float transformSpeed_lv3 = Convert.ToSingle(item[ResourceStrings.Lookup(-700169344)]);
            float fireSpeed = Convert.ToSingle(item[ResourceStrings.Lookup(-700169229)]);
            float fireSpeed_lv2 = Convert.ToSingle(item[ResourceStrings.Lookup(-700169262)]);
            float fireSpeed_lv3 = Convert.ToSingle(item[ResourceStrings.Lookup(-700169269)]);
            float damage = Convert.ToSingle(item[ResourceStrings.Lookup(-700169433)]);
            float damage_lv2 = Convert.ToSingle(item[ResourceStrings.Lookup(-700169466)]);
            float damage_lv3 = Convert.ToSingle(item[ResourceStrings.Lookup(-700169345)]);
            float defence = Convert.ToSingle(item[ResourceStrings.Lookup(-700169386)]);
            float defence_lv2 = Convert.ToSingle(item[ResourceStrings.Lookup(-700169406)]);
            float defence_lv3 = Convert.ToSingle(item[ResourceStrings.Lookup(-700162883)]);
            float freeVRU = Convert.ToSingle(item[ResourceStrings.Lookup(-700162926)]);
            float tournamentPointsMultiplier = Convert.ToSingle(item[ResourceStrings.Lookup(-700162932)]);
            float respawnRate = Convert.ToSingle(item[ResourceStrings.Lookup(-700162824)]);
            float respawnRate_lv2 = Convert.ToSingle(item[ResourceStrings.Lookup(-700162864)]);
            float respawnRate_lv3 = Convert.ToSingle(item[ResourceStrings.Lookup(-700162879)]);
            float maxM28Level = Convert.ToSingle(item[ResourceStrings.Lookup(-700163010)]);
            float maxKatyushaLevel = Convert.ToSingle(item[ResourceStrings.Lookup(-700163028)]);
            float maxBearLevel = Convert.ToSingle(item[ResourceStrings.Lookup(-700163048)]);
            OverclockerLevelData overclockerLevelData = new OverclockerLevelData(maxLevel, pushText, pushText_lv2, pushText_lv3, pushTill, transformSpeed, transformSpeed_lv2, transformSpeed_lv3, fireSpeed, fireSpeed_lv2, fireSpeed_lv3, damage, damage_lv2, damage_lv3, defence, defence_lv2, defence_lv3, freeVRU, tournamentPointsMultiplier, respawnRate, respawnRate_lv2, respawnRate_lv3, maxM28Level, maxKatyushaLevel, maxBearLevel);
            levelsData.Add(num, overclockerLevelData);
        }
		
        // Later Execute calls on any instance find this cache and skip the server.
        CachedGameData.overclockerLevels = levelsData; //Cache it globally for less lookup in the Photon server.
        // fire is stored as onCompleted rather than called here. complete runs now to mark the
        // task done and notify the OnComplete listeners.
        onCompleted = () => fire();
        complete();
    }

    /// <summary>
    /// Builds a new dictionary with a new OverclockerLevelData for each entry, made from the cached
    /// one, so callers that add or remove entries don't alter the cache. It reads the cache
    /// directly, so the cache must already be set.
    /// </summary>
    private Dictionary<uint, OverclockerLevelData> cloned()
    {    
        Dictionary<uint, OverclockerLevelData> dictionary = new Dictionary<uint, OverclockerLevelData>();
        foreach(var claim in CachedGameData.overclockerLevels)
        {
            dictionary.Add(claim.Key, new OverclockerLevelData(claim.Value));
        }
        return dictionary;
    }

    /// <summary>
    /// Marks the task finished with progress 1 and reports true to the OnComplete listeners; it
    /// never reports failure.
    /// </summary>
    private void complete()
    {
        doned = true;
        progressionRange = 1f;
        if(final != null)
        {
            final(true);
        }
    }

    /// <summary>
    /// Passes a fresh copy to the answer's succeed callback when an answer with that callback was
    /// set.
    /// </summary>
    private void fire()
    {
        if(serviceAnswer as IServiceAnswer<Dictionary<uint, OverclockerLevelData>> != null && (serviceAnswer as IServiceAnswer<Dictionary<uint, OverclockerLevelData>>).succeed != null)
        {
            (serviceAnswer as IServiceAnswer<Dictionary<uint, OverclockerLevelData>>).succeed(cloned());
        }
    }
}
