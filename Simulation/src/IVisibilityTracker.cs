/// <summary>
/// Write-only flag telling an object whether it is hidden.
/// </summary>
public interface IVisibilityTracker
{
	bool isHidden { set; }
}
