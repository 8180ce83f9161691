using System.Collections.Generic;

/// <summary>
/// Holds the dictionary it is given, not a copy.
/// </summary>
internal sealed class BalanceSnapshot
{
    public Dictionary<CubeTypeID, Balance> balances;

    public BalanceSnapshot(Dictionary<CubeTypeID, Balance> balances)
    {
        this.balances = balances;
    }
}
