/*
 * Holds inspector-set kill reward values: a float bonus and two kill-count limits.
 */
using UnityEngine;

public sealed class KillTrackerData : MonoBehaviour
{
	public float multiplayerRewardBonus = 2;
	public int maxKillCount = 100;
	public int rewardMaxKillCount = 25;
}
