using System;
using Mothership;

/// <summary>
/// The robot shop's answer to a transaction: its result and when the next cash purchase is allowed.
/// </summary>
internal sealed class PurchaseResponse
{
    RobotShopTransactionType _transactionResult;
    DateTime _nextPurchaseTime;

    public void SetTransactionResult(RobotShopTransactionType result)
    {
        _transactionResult = result;
    }

    public RobotShopTransactionType GetTransactionResult()
    {
        return _transactionResult;
    }

    public void SetNextPurchaseTime(DateTime time)
    {
        _nextPurchaseTime = time;
    }

    public DateTime GetNextPurchaseTime()
    {
        return _nextPurchaseTime;
    }
}
