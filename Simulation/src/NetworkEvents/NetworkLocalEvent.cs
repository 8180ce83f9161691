/*
 * Two local event codes: OnHostListRetrieved is 0 and OnMachineSpawned is 1.
 */
namespace NetworkEvents
{
	public enum NetworkLocalEvent
	{
		OnHostListRetrieved,
		OnMachineSpawned
	}
}
