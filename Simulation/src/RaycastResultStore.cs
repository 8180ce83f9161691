using Svelto.Command;
using System.Runtime.CompilerServices;

internal sealed class RaycastResultStore
{
    // Methods
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddChangeListener(System.Action listener)
    {
        onChanged += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveChangeListener(System.Action listener)
    {
        onChanged -= listener;
    }

    // Members
    private System.Action onChanged = delegate { };

    private UnityEngine.RaycastHit hit;

    internal UnityEngine.RaycastHit GetHitInfo()
    {
        return hit;
    }

    private void SetHitInfo(UnityEngine.RaycastHit value)
    {
        hit = value;
    }

    private Cube hitTarget;

    internal Cube GetHitTarget()
    {
        return hitTarget;
    }

    private void SetHitTarget(Cube value)
    {
        hitTarget = value;
    }

    internal void SetHit(UnityEngine.RaycastHit raycastHit, Cube cube)
    {
        this.SetHitInfo(raycastHit);
        this.SetHitTarget(cube);
        this.onChanged();
    }
}
