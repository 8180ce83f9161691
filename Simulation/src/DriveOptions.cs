/// <summary>
/// Holds one driving flag, set to enabled on construction.
/// </summary>
class DriveOptions
{
	public bool IsEnabled = true;
}
