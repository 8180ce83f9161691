/*
 * Marks a machine's physics body for the terrain checks of the physics group; it carries no
 * state of its own.
 */
using UnityEngine;

internal sealed class InactiveTerrainDetector : MonoBehaviour
{
}
