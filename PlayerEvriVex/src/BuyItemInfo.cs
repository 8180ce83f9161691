namespace PlayerEvriVex
{
	/// <summary>
	/// An item to buy or give from the PayVault: its item key and the payload properties set on it.
	/// </summary>
	public class BuyItemInfo : DatabaseObject
	{
		public readonly string ItemKey;

		public BuyItemInfo(string itemKey)
		{
			ItemKey = itemKey;
		}
	}
}
