/*
 * Marks a spawn location and, in the editor, draws a yellow wire sphere of radius 5.4 around it.
 */
#region

using UnityEngine;

#endregion

public sealed class SpawningPoint : MonoBehaviour
{
    public bool isOutsideFusionShield;

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position,5.4f);
    }
}
