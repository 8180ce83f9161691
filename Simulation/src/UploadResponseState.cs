/// <summary>
/// Upload result: SUCCESS at zero, otherwise the reason the upload failed.
/// </summary>
public enum UploadResponseState
{
	SUCCESS,
	GENERAL_ERROR,
	NOT_VALID,
	IS_MEGABOT,
	MAX_SUBMISSIONS,
	NOT_ENOUGH_RP
}
