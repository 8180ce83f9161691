/// <summary>
/// Message options: an enabled flag, a title and a list of tags.
/// </summary>
internal struct MessageOptions
{
	public bool IsEnabled;
	public string Title;
	public System.Collections.Generic.IList<string> Tags;
}
