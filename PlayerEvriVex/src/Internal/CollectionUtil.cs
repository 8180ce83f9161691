using System;
using System.Collections.Generic;

namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// List conversions of the database calls; a null source gives an empty result.
	/// (identifier111 in identifier105.cs holds the same helpers beside the Yahoo relations, which don't build.)
	/// </summary>
	internal static class CollectionUtil
	{
		internal static List<O> ConvertAll<T, O>(T[] array, Converter<T, O> converter)
		{
			List<O> result = new List<O>();
			if (array != null)
			{
				foreach (T item in array) result.Add(converter(item));
			}
			return result;
		}

		internal static O[] ConvertToArray<T, O>(List<T> list, Converter<T, O> converter)
		{
			return list == null ? new O[0] : list.ConvertAll(converter).ToArray();
		}
	}
}
