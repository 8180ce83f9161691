namespace Simulation
{
	/// <summary>
	/// Lock-on timing of a homing weapon and the cone it locks within.
	/// </summary>
	public interface ILockOnTargetingParametersComponent
	{
		float lockTime { get; set; }
		float fullLockReleaseTime { get; set; }
		float changeLockTime { get; set; }
		float lockOnConeDot { get; }
		bool isLooseLock { get; }
		bool notifyTargetOfLock { get; }
	}
}
