using UnityEngine;
using System.Threading;

/// <summary>
/// killer app when we are waiting
/// </summary>
public class QuitOnTimeoutThreaded : MonoBehaviour
{

    /// <summary>
    /// One hour, checked in 300-second steps, so the exit happens after twelve sleeps.
    /// </summary>
    private const int QuitTimeoutSeconds = 3600;
    private bool _hasApplicationQuit = false;

    private const int RepeatIntervalSeconds = 300;

    void Awake()
    {
        // Keep this process the same between scenes
        DontDestroyOnLoad(gameObject);

        // Runs on a pool thread so the long sleeps never block the main thread.
        ThreadPool.QueueUserWorkItem(QuitOnTimeout);
    }

    // Listen to quit events
    void OnApplicationQuit()
    {
        _hasApplicationQuit = true;
    }

    // Threaded wait function that quits whole game in 1 hour
    private void QuitOnTimeout(object obj)
    {
        float secondsPassed = 0;
        // The quit flag is only seen between sleeps, so the thread may stay asleep up to five
        // minutes after quit.
        while (!_hasApplicationQuit && secondsPassed < QuitTimeoutSeconds)
        {
            Utility.Console.Log("Time passed: " + secondsPassed.ToString() + " seconds");

            Thread.Sleep(RepeatIntervalSeconds * 1000);
            secondsPassed += RepeatIntervalSeconds;
        }

        if (!_hasApplicationQuit)
        {
            Utility.Console.Log("Quitting game. Time expired: " + secondsPassed.ToString());
            ExitApplication();
        }
    }

    // Need to do these separately because the main thread may not be initiated
    // at this point
    private void ExitApplication()
    {
        Utility.Console.Log("Exit Application");

        // Exits the process directly, since Unity's quit call cannot be made from a pool thread.
        System.Environment.Exit(0);
    }
}
