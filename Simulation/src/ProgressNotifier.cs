/*
 * Broadcasts a float progress value to subscribed listeners. Add and remove are synchronized on
 * the instance, and the no-op starting delegate lets NotifyProgress run with no listeners.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class ProgressNotifier
{
    private Action<float> onProgress = progress => { };

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddProgressListener(Action<float> listener)
    {
        onProgress += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveProgressListener(Action<float> listener)
    {
        onProgress -= listener;
    }

    public void NotifyProgress(float progress)
    {
        // Standard multicast invocation: if one listener throws, the listeners after it are not
        // called.
        onProgress(progress);
    }
}
