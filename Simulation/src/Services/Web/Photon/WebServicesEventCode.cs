/*
 * Byte-backed event codes: DuplicateLogin to MaintenanceMode are 0 to 3, and Banned is fixed at 7.
 */
namespace Services.Web.Photon
{
	public enum WebServicesEventCode : byte
	{
		DuplicateLogin,
		DevMessage,
		NewSessionId,
		MaintenanceMode,
		Banned = 7
	}
}
