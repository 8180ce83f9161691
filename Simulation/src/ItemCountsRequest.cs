using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Sends item counts and parses the returned counts and currency balances, caching both in
/// CachedGameData.
/// </summary>
internal sealed class ItemCountsRequest : ServiceRequestBase2<IndexMap>, IAnswerOnComplete<IndexMap>, IServiceRequest<Dictionary<uint, uint>>, IItemCountsRequest
{
    private Dictionary<uint, uint> _counts;

    public ItemCountsRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700084997), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 64;
    }

    public void Inject(Dictionary<uint, uint> counts)
    {
        // Copied so later changes to the caller's dictionary do not change the request being
        // built.
        _counts = new Dictionary<uint, uint>(counts);
    }

    public IServiceRequest SetAnswer(IServiceAnswer<IndexMap> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        OperationRequest request = new OperationRequest();
        request.Parameters = new Dictionary<byte, object>();
        Dictionary<string, int> counts = new Dictionary<string, int>();
        foreach (KeyValuePair<uint, uint> pair in _counts)
        {
            // Keys are sent as 8-digit lowercase hex strings, for example 255 becomes "000000ff".
            // Counts above int.MaxValue throw an OverflowException.
            counts.Add(ToHexKey(pair.Key), Convert.ToInt32(pair.Value));
        }
        request.Parameters[72] = counts;
        request.OperationCode = GetOperationCode();
        return request;
    }

    protected override IndexMap ParseResponse(OperationResponse response)
    {
        Dictionary<string, int> counts = response.Parameters[73] as Dictionary<string, int>;
        long softCurrency = Convert.ToInt64(response.Parameters[74]);
        long hardCurrency = Convert.ToInt64(response.Parameters[75]);

        Balance balance = new Balance();
        // Values that are negative or above uint.MaxValue throw an OverflowException.
        balance.softCurrency = Convert.ToUInt32(softCurrency);
        balance.hardCurrency = Convert.ToUInt32(hardCurrency);
        CachedGameData.idList = new uint[] { balance.softCurrency, balance.hardCurrency };

        if (CachedGameData.idMap == null)
        {
            CachedGameData.idMap = new Dictionary<uint, uint>();
        }

        Dictionary<uint, uint> items = new Dictionary<uint, uint>();
        // A missing or wrongly typed parameter 73 leaves counts null, and this loop then throws.
        foreach (KeyValuePair<string, int> pair in counts)
        {
            // Keys are parsed as hex, matching ToHexKey.
            uint id = Convert.ToUInt32(pair.Key, 16);
            uint count = Convert.ToUInt32(pair.Value);
            // Cache entries are overwritten but never removed, so ids absent from this reply keep
            // their old counts.
            CachedGameData.idMap[id] = count;
            items[id] = count;
        }

        return new IndexMap(new uint[] { balance.softCurrency, balance.hardCurrency }, new Dictionary<uint, uint>(items));
    }

    private static string ToHexKey(uint id)
    {
        return Convert.ToString((long)id, 16).PadLeft(8, '0');
    }
}
