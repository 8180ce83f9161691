using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Broadcasts transform pairs to listeners; it starts with a no-op so Notify never needs a null
/// check.
/// </summary>
internal sealed class TransformChangedNotifier
{
    private System.Action<UnityEngine.Transform, UnityEngine.Transform> listeners = new System.Action<UnityEngine.Transform, UnityEngine.Transform>(NoListener);

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddListener(System.Action<UnityEngine.Transform, UnityEngine.Transform> listener)
    {
        listeners += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveListener(System.Action<UnityEngine.Transform, UnityEngine.Transform> listener)
    {
        listeners -= listener;
    }

    public void Notify(UnityEngine.Transform first, UnityEngine.Transform second)
    {
        listeners(first, second);
    }

    private static void NoListener(UnityEngine.Transform first, UnityEngine.Transform second)
    {
    }
}
