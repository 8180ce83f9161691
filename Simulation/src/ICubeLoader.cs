using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Attaches a machine's cubes to its rigidbody: from then on the body's mass properties follow
/// the cubes of its grid, recomputed on the physics tick whenever its mass changes.
/// </summary>
internal sealed class ICubeLoader
{
    [Inject]
    internal ITicker Ticker { private get; set; }

    public void Attach(Rigidbody body, IWorldGrid grid, bool isPlayerMachine)
    {
        Ticker.Add(new RigidbodyPhysicsTicker(body, grid, Ticker, false));
    }
}
