using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Binds the tickable components of a machine the local player does not drive (a remote player's
/// or an AI's) to the ticker, so its parts update each frame.
/// </summary>
internal sealed class RemoteComponentBinder
{
    public void Bind(Rigidbody body, ITicker ticker)
    {
        MonoBehaviour[] components = body.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < components.Length; i++)
        {
            ITickableBase tickable = components[i] as ITickableBase;
            if (tickable != null)
            {
                ticker.Add(tickable);
            }
        }
    }
}
