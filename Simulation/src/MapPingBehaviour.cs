using UnityEngine;

/// <summary>
/// A ping placed on the map, for which the camera spawns its ping indicator.
/// </summary>
public class MapPingBehaviour : MonoBehaviour
{
}
