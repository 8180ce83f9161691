/*
 * Localised string lookup by key, a replace variant taking three strings, and listing and
 * switching of languages.
 */
using System.Collections.Generic;

public interface IStringTable
{
	Dictionary<string, string> languages { get; }

	string currentLanguageString { get; }

	string GetString(string p0);

	string GetReplaceString(string p0, string p1, string p2);

	void SetLanguage(string p0);

	string GetLanguageKeyFromString(string p0);
}
