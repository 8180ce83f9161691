/// <summary>
/// Lists reason codes for connection outcomes: time-outs, corrupted data, messages not set up
/// correctly, bad or missing server replies, failed room joins, client disconnects and a failed
/// success function.
/// </summary>
internal enum ConnectionReasonCode
{
	STR_REASON_CODE_TIME_OUT,
	STR_REASON_CODE_DATA_CORRUPTED,
	STR_REASON_CODE_MESSAGE_NOT_CORRECTLY_SETUP,
	STR_REASON_CODE_SERVER_DID_NOT_REPLY_CORRECTLY,
	STR_REASON_CODE_IMPOSSIBLE_TO_JOIN_ROOM,
	STR_REASON_CODE_SERVER_WAS_UNABLE_TO_REPLY,
	STR_REASON_CODE_CLIENT_HAS_BEEN_DISCONNECTED,
	STR_REASON_CODE_SUCCESS_FUNCTION_FAILED,
}
