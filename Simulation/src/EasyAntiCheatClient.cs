/// <summary>
/// Starts the Easy Anti-Cheat client runtime and lets other code wait until it has both finished
/// loading and connected. Awake makes a random per-run user token. Start initializes the runtime
/// with three static callbacks and hands it that token. The callbacks record the load result and
/// connection state in static fields. WaitForReady runs a coroutine on TaskRunner that polls those
/// fields once a second and then reports to one of its two callbacks. All state is static, so every
/// instance shares it and it outlives scene loads.
/// </summary>
public class EasyAntiCheatClient : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// ASCII bytes of a fresh GUID string, which is 36 bytes in its default format; null until
    /// Awake has run.
    /// </summary>
    private static byte[] _usertoken;

    private static string _loadResultMessage = null;

    private static bool _loadFinished = false;

    private static EasyAntiCheat.Client.LoadResult _loadResultCode;

    private static string _finalMessage;

    private static bool _clientConnected = false;

    /// <summary>
    /// One shared yield instruction, so the polling loops do not allocate a new one every second.
    /// </summary>
    private static UnityEngine.WaitForSeconds _waitForOneSecond = new UnityEngine.WaitForSeconds(1f);

    public EasyAntiCheatClient()
    {
    }

    private void Awake()
    {

        _usertoken = System.Text.Encoding.ASCII.GetBytes(System.Guid.NewGuid().ToString());
        return;
    }

    private void Start()
    {

        EasyAntiCheat.Client.Runtime.Initialize(new System.EventHandler<EasyAntiCheat.Client.LoadCompletedEventArgs>(EasyAntiCheatClient.OnLoadCompleted), new System.EventHandler<EasyAntiCheat.Client.LoadProgressEventArgs>(EasyAntiCheatClient.OnLoadProgress), new System.EventHandler<EasyAntiCheat.Client.StateChangedEventArgs>(EasyAntiCheatClient.OnStateChanged));
        // Awake runs before Start, so the token is already filled when the runtime receives it.
        EasyAntiCheat.Client.Runtime.UserToken = _usertoken;
        // Keeps the object across scene loads, so the Release in OnApplicationQuit runs at
        // shutdown.
        UnityEngine.Object.DontDestroyOnLoad(this);
        return;
    }

    private void OnApplicationQuit()
    {

        EasyAntiCheat.Client.Runtime.Release();
        return;
    }

    public static byte[] GetUserToken()
    {
        return _usertoken;
    }

    public static void WaitForReady(System.Action onReady, System.Action<string> onFailure)
    {

        // An inactive runtime is reported as a failure at once, synchronously, and no coroutine is
        // started.
        if (!EasyAntiCheat.Client.Runtime.IsActive())
        {

            onFailure(ResourceStrings.Lookup(-700111376));
            return;
        }

        Svelto.Tasks.TaskRunner.Instance.Run(EasyAntiCheatClient.WaitForEACLogin(onReady, onFailure), true);
        return;
    }

    /// <summary>
    /// Waits in two phases: first for OnLoadCompleted, then for OnStateChanged to report a
    /// connection. A failed load ends the wait with the runtime's message. A load that never
    /// finishes, or a connection that never arrives, keeps it polling without calling either
    /// callback.
    /// </summary>
    private static System.Collections.IEnumerator WaitForEACLogin(System.Action onSuccess, System.Action<string> onFailure)
    {
        while (!EasyAntiCheatClient._loadFinished)
        {
            yield return EasyAntiCheatClient._waitForOneSecond;
        }

        if (EasyAntiCheatClient._loadResultCode != EasyAntiCheat.Client.LoadResult.Success)
        {
            onFailure(EasyAntiCheatClient._loadResultMessage);
            yield break;
        }

        while (!EasyAntiCheatClient._clientConnected)
        {
            yield return EasyAntiCheatClient._waitForOneSecond;
        }

        onSuccess();
    }

    private static void OnLoadProgress(object sender, EasyAntiCheat.Client.LoadProgressEventArgs args)
    {
        return;
    }

    private static void OnLoadCompleted(object sender, EasyAntiCheat.Client.LoadCompletedEventArgs args)
    {

        // Both branches only log; the outcome is stored below for the waiting coroutine.
        switch (args.Status)
        {
            case EasyAntiCheat.Client.LoadResult.Success:
                Utility.Console.Log(ResourceStrings.Lookup(-700111415) + args.Message);
                break;
            default:
                Utility.Console.Log(ResourceStrings.Lookup(-700111582) + args.Message);
                break;
        }

        // _loadFinished is set last, after the code and message that the coroutine reads once it
        // sees the flag.
        EasyAntiCheatClient._loadResultCode = args.Status;
        EasyAntiCheatClient._loadResultMessage = args.Message;
        EasyAntiCheatClient._loadFinished = true;
    }

    private static void OnStateChanged(object sender, EasyAntiCheat.Client.StateChangedEventArgs args)
    {

        Utility.Console.Log(string.Format(ResourceStrings.Lookup(-700111612), args.Message));
        // Cleared on each call, so only a violation in this event raises the exception below.
        EasyAntiCheatClient._finalMessage = null;

        switch (args.Type)
        {
            case EasyAntiCheat.Client.StateChangeType.Violation:
                EasyAntiCheatClient._finalMessage = string.Format(ResourceStrings.Lookup(-700111514), args.Type, args.Message);
                break;
            case EasyAntiCheat.Client.StateChangeType.Connection:
                // Connection events are judged by the runtime's current status, not by the event
                // args. Failed and disconnected only log a warning and never clear
                // _clientConnected once it is set.
                switch (EasyAntiCheat.Client.Runtime.Connection.Status)
                {
                    case EasyAntiCheat.Client.ConnectionStatus.Failed:
                    case EasyAntiCheat.Client.ConnectionStatus.Disconnected:
                        Utility.Console.LogWarning(string.Format(ResourceStrings.Lookup(-700111539), EasyAntiCheat.Client.Runtime.Connection.StatusMessage));
                        break;
                    case EasyAntiCheat.Client.ConnectionStatus.Connected:
                        EasyAntiCheatClient._clientConnected = true;
                        break;
                }
                break;
            default:
                Utility.Console.LogWarning(string.Format(ResourceStrings.Lookup(-700111212), args.Type, args.Message));
                break;
        }

        if (EasyAntiCheatClient._finalMessage != null)
        {
            // A violation is logged as an EACException; no other state changes.
            Utility.Console.LogException(new EACException(EasyAntiCheatClient._finalMessage));
        }
    }
}
