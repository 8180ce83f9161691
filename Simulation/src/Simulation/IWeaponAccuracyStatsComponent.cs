namespace Simulation
{
	/// <summary>
	/// Inaccuracy of a weapon in degrees and how it grows and recovers with movement, turning and repeated fire.
	/// </summary>
	public interface IWeaponAccuracyStatsComponent
	{
		float baseInAccuracyDegrees { get; set; }
		float movementInAccuracyDegrees { get; set; }
		float movementMaxThresholdSpeed { get; set; }
		float movementMinThresholdSpeed { get; set; }
		float movementInAccuracyDecayTime { get; set; }
		float movementInAccuracyRecoveryTime { get; set; }
		float repeatFireInAccuracyTotalDegrees { get; set; }
		float repeatFireInAccuracyDecayTime { get; set; }
		float repeatFireInAccuracyRecoveryTime { get; set; }
		float fireInstantAccuracyDecayDegrees { get; set; }
		float accuracyDecayTime { get; set; }
		float accuracyNonRecoverTime { get; set; }
		float gunRotationThresholdSlow { get; set; }
		float slowRotationInAccuracyDecayTime { get; set; }
		float quickRotationInAccuracyDecayTime { get; set; }
	}
}
