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

	/// <summary>
	/// Supplemental arguments are the "name=value" lines of the save file.
	/// </summary>
	public static bool SupplementalArgExists()
	{
		return SaveFileExists();
	}

	/// <summary>
	/// False, with an empty value, when no line names the argument.
	/// </summary>
	public static bool SupplementalArgGet(string name, out string value)
	{
		foreach (string line in File.ReadAllLines(ResourceStrings.Lookup(-700074028)))
		{
			int separator = line.IndexOf('=');
			if (separator > 0 && line.Substring(0, separator).Trim() == name)
			{
				value = line.Substring(separator + 1).Trim();
				return true;
			}
		}
		value = string.Empty;
		return false;
	}
}
