/*
 * Chat server result codes stored as short, with None at zero, in the same order as
 * ChatReasonCode.
 */
namespace ChatServiceLayer
{
	public enum ChatReturnCode : short
	{
		None,
		UnexpectedError,
		Flood,
		Muted,
		NotOnline,
		DoesNotExist,
		NoConnection,
		ModeratorsOnly,
		AdminsOnly,
		SanctionAlreadyExists,
		AlreadyWarned,
		NoSanctionExists
	}
}
