/*
 * Short-backed error codes. Values count up from DatabaseError = 8, so PromotionDoesntExist is 14.
 */
namespace Services.Web.Photon
{
	public enum WebServicesErrorCode : short
	{
		None,
		DatabaseError = 8,
		UnexpectedError,
		WrongNumberOfAuthParams,
		Banned,
		EACValidationFailed,
		NotSteamUser,
		PromotionDoesntExist,
		MaintenanceModeError = 125
	}
}
