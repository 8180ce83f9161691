/// <summary>
/// Supplies an anchor position and a target position.
/// </summary>
internal interface IViewPositions
{
	UnityEngine.Vector3 GetAnchorPosition();
	UnityEngine.Vector3 GetTargetPosition();
}
