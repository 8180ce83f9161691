/*
 * Hooks the Unity log and turns certain exceptions and assertions into an error window whose
 * button quits the game: failures from network connection or custom game session code, from
 * network callbacks, and from the anti-cheat layer. Init must be called for the hook to be
 * registered; other log types are ignored.
 */
using UnityEngine;
using System.Threading;


public sealed class GenericErrorCatch
{
    public static void Init()
    {
        UnityLoggerCallback.AddLogger(new System.Action<string, string, LogType, Thread>(LoggerCallback));
    }
	
    private static void LoggerCallback(string error, string stackTrace, LogType type, Thread thread)
    {
        if (type == LogType.Exception || type == LogType.Assert)
        {
            FilterError(error, stackTrace, type);
        }
    }

    private static void FilterError(string error, string stackTrace, LogType type)
    {
        // Matching looks for these script paths inside the message text, not in stackTrace.
        if (error.Contains("Assets/Scripts/Network/NetworkConnection.cs")
            || error.Contains("Assets/Scripts/LobbyBrowser/CustomGameSessions/CustomGameSessionManager.cs"))
        {
            ErrorWindow.ShowErrorWindow(
                new GenericErrorData(
                    Localization.Get("NetworkDisconnectTitle"),
                    error,
                    Localization.Get("NetworkDisconnectButtonOk"),
                    new System.Action(ApplicationQuitter.QuitNow)), null, true);
            
            gameConnectionError = true;
        }
        else if (error.Contains("Assets/Scripts/Network/NetworkCallbacks"))
        {
            int index = error.IndexOf("Assets/Scripts/Network/NetworkCallbacks");
            // Removes everything up to and including "Assets/Scripts/Network/" (23 characters), so
            // the body starts at "NetworkCallbacks"; for example, a match at index 10 drops the
            // first 33 characters.
            error = error.Remove(0, index + 23);

            ErrorWindow.ShowErrorWindow(
                new GenericErrorData(
                    Localization.Get("NetworkDisconnectTitle"),
                    error,
                    Localization.Get("NetworkDisconnectButtonOk"),
                    new System.Action(ApplicationQuitter.QuitNow)), null, true);

            gameConnectionError = true;
        }

        // Checked independently of the network branches, so a message matching both shows two
        // windows.
        bool isAntiCheatError = error.Contains(EACException.CODE_ERROR);

        if (isAntiCheatError)
        {
            ErrorWindow.ShowErrorWindow(
                new GenericErrorData(
                    StringTable.Instance.GetString("ERR_CHEATER_KICKED_TITLE"),
                    error,
                    StringTable.Instance.GetString("NetworkDisconnectButtonOk"),
                    new System.Action(ApplicationQuitter.QuitNow)), null, true);
        }
    }

    private static bool gameConnectionError = false;
}
