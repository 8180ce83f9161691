/// <summary>
/// Shows a typed, labelled ping at a location for a duration, with destroy and timing events.
/// </summary>
internal interface IPingView : Svelto.ES.Legacy.IComponent
{
	event System.Action OnPingDestroyed;
	event System.Action<float, float, int> InitializePingTimesAndNumber;
	void ShowPingAtLocation(UnityEngine.Vector3 location, Simulation.PingType pingType, string label, float duration);
}
