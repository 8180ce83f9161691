using UnityEngine;

/// <summary>
/// The see-through cube that shows in the garage where the selected cube would be placed.
/// </summary>
public class GhostCube : MonoBehaviour
{
}
