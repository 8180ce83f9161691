/*
 * Relays Unity's application-quit callback to a QuitNotifier: until the static finalQuit flag is
 * set it calls NotifyQuit, and afterwards InvokeQuitHandlers; nothing happens when no notifier has
 * been assigned.
 */
using UnityEngine;

public sealed class QuitListener : MonoBehaviour
{
    internal QuitNotifier quitListenerManager
    {
        private get;
        set;
    }

    public static bool finalQuit = false;

    // Use this for initialization
    void Start()
    {
        Utility.Console.Log("QuitListener Started");
    }

    void OnApplicationQuit()
    {
        Utility.Console.Log("QuitListener OnApplicationQuit");

        if (quitListenerManager != null)
        {
            if (!finalQuit)
            {
                quitListenerManager.NotifyQuit();
            }
            else
            {
                quitListenerManager.InvokeQuitHandlers();
            }
        }
    }
}
