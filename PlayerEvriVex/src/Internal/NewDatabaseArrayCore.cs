using System.Collections.Generic;

namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// The core of a new, empty database array: no server values, not yet part of an object graph.
	/// </summary>
	class NewDatabaseArrayCore : IDatabaseObject<int>
	{
		public override void AddInitialValues(IDictionary<int, DbValue> dict)
		{
		}

		public override int MakeKey(string value)
		{
			return int.Parse(value);
		}
	}
}
