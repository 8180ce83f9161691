namespace PlayerEvriVex
{
	/// <summary>
	/// One entry of the PayVault's history, as PayVault.ReadHistory hands it on; nothing reads its members.
	/// </summary>
	public class PayVaultHistoryEntry
	{
	}
}
