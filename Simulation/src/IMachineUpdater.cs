/// <summary>
/// Tick and FixedTick entry points, plus a ping setter and the current time.
/// </summary>
public interface IMachineUpdater
{
	float GetCurrentTime();

	void SetPing(float p0);

	void FixedTick(float p0);

	void Tick(float p0);

	void OnEnable();
}
