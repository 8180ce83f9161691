using UnityEngine;

/// <summary>
/// The battle's pool of box colliders that the machines' collider caches take and give back.
/// </summary>
internal sealed class GameConfigService : ObjectPool<BoxCollider>
{
}
