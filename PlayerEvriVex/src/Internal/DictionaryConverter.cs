using System.Collections.Generic;

namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// Turns dictionaries into the key/value pair lists the channel's messages carry, and back.
	/// </summary>
	public static class DictionaryConverter
	{
		public static List<Channel.identifier126> Convert(this Dictionary<string, string> dictionary)
		{
			if (dictionary == null) return null;
			List<Channel.identifier126> pairs = new List<Channel.identifier126>();
			foreach (KeyValuePair<string, string> entry in dictionary)
			{
				pairs.Add(new Channel.identifier126 { Key = entry.Key, Value = entry.Value });
			}
			return pairs;
		}

		public static Dictionary<string, string> Convert(List<Channel.identifier126> pairs)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			if (pairs != null)
			{
				foreach (Channel.identifier126 pair in pairs)
				{
					dictionary[pair.Key] = pair.Value;
				}
			}
			return dictionary;
		}
	}
}
