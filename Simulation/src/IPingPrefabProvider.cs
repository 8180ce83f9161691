/// <summary>
/// A component giving the ping prefab for a PingType and the ping parent object.
/// </summary>
internal interface IPingPrefabProvider : Svelto.ES.Legacy.IComponent
{
	UnityEngine.GameObject GetPingPrefabOfType(Simulation.PingType pingType);
	UnityEngine.GameObject GetPingParent();
}
