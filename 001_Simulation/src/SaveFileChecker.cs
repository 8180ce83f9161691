using System.IO;

static class SaveFileChecker
{
	/// <summary>
	/// True only when the file at the looked-up path exists.
	/// </summary>
	public static bool SaveFileExists()
	{
		return File.Exists(ResourceStrings.Lookup(-700074028));
	}
}
