/// <summary>
/// Reports session settings and whether the user is connected and ready.
/// </summary>
internal interface IUserSession
{
	ScreenResult GetSettings();
	bool IsConnected();
	bool IsReady();
}
