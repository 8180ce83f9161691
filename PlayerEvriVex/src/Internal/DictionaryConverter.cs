using System.Collections.Generic;

namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// Turns dictionaries into the key/value pair lists the channel's messages carry, and back.
	/// </summary>
	public static class DictionaryConverter
	{
		public static List<Channel.KeyValue> Convert(this Dictionary<string, string> dictionary)
		{
			if (dictionary == null) return null;
			List<Channel.KeyValue> pairs = new List<Channel.KeyValue>();
			foreach (KeyValuePair<string, string> entry in dictionary)
			{
				pairs.Add(new Channel.KeyValue { Key = entry.Key, Value = entry.Value });
			}
			return pairs;
		}

		public static Dictionary<string, string> Convert(List<Channel.KeyValue> pairs)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			if (pairs != null)
			{
				foreach (Channel.KeyValue pair in pairs)
				{
					dictionary[pair.Key] = pair.Value;
				}
			}
			return dictionary;
		}
	}
}
