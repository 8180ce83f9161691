/// <summary>
/// Advances progress by a float amount at an int step.
/// </summary>
internal interface IProgressCounter
{
	void Advance(float amount, int step);
}
