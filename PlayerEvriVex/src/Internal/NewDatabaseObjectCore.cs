using System.Collections.Generic;

namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// The core of a new, empty database object: no server values, not yet part of an object graph.
	/// </summary>
	class NewDatabaseObjectCore : IDatabaseObject<string>
	{
		public override void AddInitialValues(IDictionary<string, DbValue> dict)
		{
		}

		public override string MakeKey(string value)
		{
			return value;
		}
	}
}
