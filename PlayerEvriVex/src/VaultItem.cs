namespace PlayerEvriVex
{
	/// <summary>
	/// An item held in the PayVault: its item key, which PayVault's Has, First and Count look up.
	/// </summary>
	public class VaultItem
	{
		public readonly string ItemKey;

		public VaultItem(string itemKey)
		{
			ItemKey = itemKey;
		}
	}
}
