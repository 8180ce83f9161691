/*
 * Robot shop purchase kinds: with RP, with GC, or a community robot.
 */
namespace Mothership
{
	public enum RobotShopTransactionType
	{
		RPPurchase,
		GCPurchase,
		PurchaseCommunity
	}
}
