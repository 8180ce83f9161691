/// <summary>
/// Plain data holder of public boolean flags plus a label and description text, with no behaviour.
/// </summary>
internal sealed class ConfigFlags
{
	public bool IsEnabled;

	public bool IsVisible;

	public bool IsLocked;

	public bool IsActive;

	public bool IsReady;

	public string Label;

	public string Description;

	public bool IsHidden;
}
