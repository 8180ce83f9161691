/// <summary>
/// Holds a shop transaction's id, stored in m_ServerTimestamp, and its transaction type. The
/// default constructor sets id -1 and RPPurchase, and the copy constructor takes both values from
/// another instance.
/// </summary>
internal sealed class RobotShopTransaction2
{
	private long m_ServerTimestamp;
	private Mothership.RobotShopTransactionType m_Transactiontype;

	public RobotShopTransaction2()
	{
		// -1 stays as the id until SetTransactionId is called with another value.
		this.SetTransactionId(-1L);
		this.SetTransactionType(Mothership.RobotShopTransactionType.RPPurchase);
	}

	public RobotShopTransaction2(RobotShopTransaction2 other)
	{
		this.SetTransactionId(other.GetTransactionId());
		this.SetTransactionType(other.GetTransactionType());
	}

	public long GetTransactionId()
	{
		return this.m_ServerTimestamp;
	}

	public void SetTransactionId(long transactionId)
	{
		long l_ServerTimestamp = transactionId;
		this.m_ServerTimestamp = l_ServerTimestamp;
	}

	public Mothership.RobotShopTransactionType GetTransactionType()
	{
		return this.m_Transactiontype;
	}

	public void SetTransactionType(Mothership.RobotShopTransactionType transactionType)
	{
		Mothership.RobotShopTransactionType l_Transactiontype = transactionType;
		this.m_Transactiontype = l_Transactiontype;
	}
}
