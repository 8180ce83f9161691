/// <summary>
/// Bundles targeting data: friendliness, damage, range, hit layer and target type, candidate and
/// target cube lists, a blocked flag, and the world grid, collider cache, rigidbody and transform.
/// </summary>
internal struct TargetingContext
{
	public bool IsFriendly;
	public int Damage;
	public int Range;
	public int HitLayer;
	public TargetType TargetType;
	public Svelto.DataStructures.FasterList<Cube> Candidates;
	public Svelto.DataStructures.FasterList<Cube> Targets;
	public bool IsBlocked;
	public IWorldGrid WorldGrid;
	public PhysicsColliderCache ColliderCache;
	public UnityEngine.Rigidbody Rigidbody;
	public UnityEngine.Transform Transform;
}
