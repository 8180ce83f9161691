using System;
using System.Collections.Generic;
using System.Text;

namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// Encodes a string dictionary as one string for the dialog pages and web views ("key=value" pairs joined by
	/// '&amp;', each part URL-escaped), and decodes it back.
	/// </summary>
	internal static class EncodingUnity
	{
		public static string EncodeStringDictionary(Dictionary<string, string> dictionary)
		{
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, string> entry in dictionary)
			{
				if (text.Length > 0) text.Append('&');
				text.Append(Uri.EscapeDataString(entry.Key)).Append('=').Append(Uri.EscapeDataString(entry.Value ?? ""));
			}
			return text.ToString();
		}

		public static Dictionary<string, string> DecodeStringDictionary(string text)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			if (string.IsNullOrEmpty(text)) return dictionary;
			foreach (string pair in text.Split('&'))
			{
				int equals = pair.IndexOf('=');
				if (equals < 0) dictionary[Uri.UnescapeDataString(pair)] = "";
				else dictionary[Uri.UnescapeDataString(pair.Substring(0, equals))] = Uri.UnescapeDataString(pair.Substring(equals + 1));
			}
			return dictionary;
		}
	}
}
