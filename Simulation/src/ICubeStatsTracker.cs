/// <summary>
/// Tracks progress and per-cube-type stats, read through out parameters, with listeners taking a
/// float and a uint.
/// </summary>
internal interface ICubeStatsTracker
{
	void AddProgressListener(System.Action<float, uint> listener);
	void RemoveProgressListener(System.Action<float, uint> listener);
	float GetProgress();
	void TryGetCubeStats(CubeTypeID cubeType, out float value, out uint count);
	void Reset();
}
