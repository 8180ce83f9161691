using System;
using Mothership;

internal sealed class RobotShopTransaction
{
	private RobotShopTransactionType _transactionType;
	private ItemRecord2 _item;
	private DateTime _timestamp;

	/// <summary>
	/// When no timestamp is given it is default(DateTime), which is DateTime.MinValue.
	/// </summary>
	public RobotShopTransaction(RobotShopTransactionType transactionType, ItemRecord2 item, DateTime timestamp = default(DateTime))
	{
		SetTransactionType(transactionType);
		SetItem(item);
		SetTimestamp(timestamp);
	}

	public RobotShopTransactionType GetTransactionType()
	{
		return _transactionType;
	}

	private void SetTransactionType(RobotShopTransactionType transactionType)
	{
		_transactionType = transactionType;
	}

	public ItemRecord2 GetItem()
	{
		return _item;
	}

	private void SetItem(ItemRecord2 item)
	{
		_item = item;
	}

	public DateTime GetTimestamp()
	{
		return _timestamp;
	}

	/// <summary>
	/// This is the only public setter, so the type and item are fixed after construction.
	/// </summary>
	public void SetTimestamp(DateTime timestamp)
	{
		_timestamp = timestamp;
	}
}
