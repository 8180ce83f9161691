/*
 * Holds the keyed contents of a database object or array and supports reading, writing and
 * removing values by dotted paths. Each core builds its map from key to DbValue on first use.
 * Subclasses supply the starting entries and turn a path segment into a key: string for objects,
 * int for arrays. DeepGet and DeepSet split a path on dots and walk nested cores one segment per
 * level, creating missing objects only when setting. Set checks the InObjectGraph flag, which is
 * set when a child is attached and cleared when it is removed, to refuse a core that already sits
 * in a graph and to reject cycles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace PlayerEvriVex.Internal
{
    public abstract class IDatabaseObject<K>
    {

        public object ServerState;
        public bool IsSaving;
        HashAccessedDictionary<K, DbValue> _values;
        /// <summary>
        /// True while this core sits inside some object graph. Set refuses to attach a core whose
        /// flag is already true.
        /// </summary>
        protected bool InObjectGraph;
        public IDictionary<K, DbValue> Values
        {
            get
            {
                // The map is built on first read: AddInitialValues fills a plain Dictionary, which
                // is then wrapped. Later reads return the same wrapper.
                if (_values == null)
                {
                    Dictionary<K, DbValue> dict = new Dictionary<K, DbValue>();
                    AddInitialValues(dict);
                    _values = new HashAccessedDictionary<K, DbValue>(dict);
                }
                return _values;
            }
        }

		/// <summary>
		/// Called once, from the first read of Values, to add the entries this core starts with.
		/// </summary>
		public abstract void AddInitialValues(IDictionary<K, DbValue> dict);

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            ToString("", sb);
            return sb.ToString();
        }

		/// <summary>
		/// Turns one dotted-path segment, or a printed index in ToString, into this core's key
		/// type.
		/// </summary>
		public abstract K MakeKey (string value);

        internal void ToString(string indention, StringBuilder sb)
        {
            // Int-keyed cores print as a dense list from 0 up to the highest key, with gaps shown
            // as <null>. For example, keys {0, 2} print as 0: value, 1: <null>, 2: value.
            if (typeof(K) == typeof(int))
            {
                List<K> keys = new List<K>(Values.Keys);
                keys.Sort();

                // The double cast is needed because K is generic. In this branch K is int, so the
                // unboxing succeeds. An empty map gives 0 and prints as an empty list.
                int nextUnusedIndex = (keys.Count == 0) ? 0 : ((int)(object)keys[keys.Count - 1] + 1);

                sb.AppendLine("[");
                for (int i = 0; i != nextUnusedIndex; i++)
                {
					sb.Append(indention).Append("\t").Append(i).Append(": ");
					DbValue obj;
					// Each index goes back through MakeKey so the lookup uses the core's own key
					// type.
					if (Values.TryGetValue(MakeKey(i.ToString()), out obj))
					{
						obj.ToString(indention + "\t", sb);
					}
					else
					{
						sb.Append("<null>");
					}
                    sb.AppendLine((i < nextUnusedIndex - 1) ? ", " : "");
                }
                sb.Append(indention).Append("]");
                return;
            }

            sb.AppendLine("{");
            // Despite its name, this flag turns true after the first entry, so ", " and a line
            // break go before every entry except the first.
            bool first = false;
            foreach (KeyValuePair<K, DbValue> pair in Values)
            {
                if (first)
                {
					sb.Append(", ");
					sb.AppendLine();
                }
                sb.Append(indention).Append("\t").Append(pair.Key).Append(": ");
                pair.Value.ToString(indention + "\t", sb);
                first = true;
            }
            sb.AppendLine();
            sb.Append(indention).Append("}");
        }

        public static string GetVersion(DatabaseObject obj)
        {
            return obj.Version;
        }

        public static void SetVersion(DatabaseObject obj, string newVersion)
        {
            obj.Version = newVersion;
        }

        public static IDatabaseObject<string> GetCore(BuyItemInfo obj)
        {
            return obj.Core;
        }

        public static IDatabaseObject<string> GetCore(DatabaseObject obj)
        {
            return obj.Core;
        }

        public static IDatabaseObject<int> GetCore(DatabaseArray arr)
        {
            return arr.Core;
        }

		/// <summary>
		/// Depth-first search through nested object and array values for a core that is the same
		/// reference as the given one. Set uses it to tell whether attaching a child would put this
		/// core below itself.
		/// </summary>
		bool deepExists(object core)
		{
			if (Values.Count > 0)
			{
				foreach (KeyValuePair<K, DbValue> item in Values)
				{
					if (item.Value.Type == DbValueType.Obj)
					{
						DatabaseObject obj = item.Value.GetObject();
						if (obj != null)
						{
							if (ReferenceEquals(obj.Core, core) || obj.Core.deepExists(core))
							{
								return true;
							}
						}

					}
					else if(item.Value.Type == DbValueType.Array)
					{

						DatabaseArray arr = item.Value.GetArray();
						if (arr != null)
						{
							if (ReferenceEquals(arr.Core, core) || arr.Core.deepExists(core))
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Only an existing key is removed. A removed object or array has its core's InObjectGraph
		/// cleared so that it can be attached again elsewhere.
		/// </summary>
		internal void Remove(K key)
		{
			DbValue oldValue;
			if (Values.TryGetValue(key, out oldValue))
			{
				Values.Remove(key);
				if (oldValue.Type == DbValueType.Obj)
				{
					GetCore(oldValue.GetObject()).InObjectGraph = false;
				}
				else if (oldValue.Type == DbValueType.Array)
				{
					GetCore(oldValue.GetArray()).InObjectGraph = false;
				}
			}
		}
        /// <summary>
        /// Checks the value by type, then stores it under the key and returns it unchanged. Null
        /// strings, byte arrays, objects and arrays are refused, with a pointer to Remove. Dates
        /// equal to DateTime.MinValue or DateTime.MaxValue are refused. An invalid value throws
        /// before the map is touched.
        /// </summary>
        internal DbValue Set(K key, DbValue value)
        {
            switch (value.Type)
            {
                case DbValueType.String:
                    if (value.GetString() == null)
                    {
                        throw new PlayerIOError(ErrorCode.GeneralError, "You cannot set null values on strings. Use the Remove() method to remove entries.");
                    }
                    break;
                case DbValueType.ByteArray:
                    if (value.GetBytes() == null)
                    {
                        throw new PlayerIOError(ErrorCode.GeneralError, "You cannot set null values on bytearrays. Use the Remove() method to remove entries.");
                    }
                    break;
                case DbValueType.Obj:
                    {
                        DatabaseObject newO = value.GetObject();
                        if (newO != null)
                        {
							// Three cases count as circular: the child is this core, the child is
							// already in a graph, or this core is reachable from inside the child.
							// For example, setting parent.x = child after child.y = parent throws,
							// because deepExists finds parent under child.
							if (ReferenceEquals(newO.Core, this) || newO.Core.InObjectGraph || newO.Core.deepExists(this))
							{
                                throw new PlayerIOError(ErrorCode.CircularReference, "Cannot create circular references inside database objects");
                            }
                            // The flag is set only after every check has passed. This marks the
                            // child as attached, so a second Set of the same child anywhere fails.
                            newO.Core.InObjectGraph = true;
                        }
                        else
                        {
                            throw new PlayerIOError(ErrorCode.GeneralError, "You cannot set null values on database objects. Use the Remove() method to remove entries.");
                        }
                    }
                    break;
                case DbValueType.Array:
                    {
                        DatabaseArray newA = value.GetArray();
                        if (newA != null)
                        {
							if (ReferenceEquals(newA.Core, this) || newA.Core.InObjectGraph || newA.Core.deepExists(this))
							{
                                throw new PlayerIOError(ErrorCode.CircularReference, "Cannot create circular references inside database objects");
                            }
                            newA.Core.InObjectGraph = true;

                        }
                        else
                        {
                            throw new PlayerIOError(ErrorCode.GeneralError, "You cannot set null values on database objects. Use the Remove() method to remove entries.");
                        }
                    }
                    break;
                case DbValueType.DateTime:
                    DateTime d = value.GetDateTime();
                    if (d >= DateTime.MaxValue || d <= DateTime.MinValue)
                    {
                        throw new PlayerIOError(ErrorCode.ArgumentOutOfRange, "The Date must be a reasonable value!");
                    }
                    break;
            }

            // This assignment does not clear InObjectGraph on any object or array the key held
            // before.
            Values[key] = value;
            return value;
        }

        internal DbValue PerformDeepAction(string property, DeepActionType action, DbValue setValue)
        {
            // Empty segments are dropped, so "a..b" and ".a.b" both become ["a","b"]. A path of
            // only dots, or an empty path, throws below.
            string[] propertyChain = property.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            if (propertyChain.Length > 0)
            {

                return deepAction(propertyChain, 0, action, setValue);
            }
            else
            {
                throw new Exception("A bad thing happend: You didn't specify a property.");
            }
        }

        /// <summary>
        /// Recursive walk. Each level turns its own segment into a key with MakeKey and either
        /// descends into the object or array stored there or, on the last segment, performs the
        /// action. For example, Set on "a.b" uses key "a" on this core, then key "b" on a's core.
        /// </summary>
        private DbValue deepAction(string[] propertyChain, int chainIndex, DeepActionType action, DbValue setValue)
        {
            K key = MakeKey(propertyChain[chainIndex]);
            bool isLast = chainIndex == propertyChain.Length - 1;
            if (!isLast)
            {


                DbValue value;
                if (Values.TryGetValue(key, out value))
                {

                    if (value.Type == DbValueType.Obj)
                    {
                        return value.GetObject().Core.deepAction(propertyChain, chainIndex + 1, action, setValue);
                    }
                    else if (value.Type == DbValueType.Array)
                    {
                        return value.GetArray().Core.deepAction(propertyChain, chainIndex + 1, action, setValue);
                    }
                    else
                    {
                        // Builds the path up to and including the segment that failed. For "a.b.c"
                        // where a holds an int, the message reports that "a" is not an object.
                        string mostOfIt = "";
                        for (int i = 0; i != chainIndex + 1; i++)
                        {
                            mostOfIt += ((i == 0) ? "" : ".") + propertyChain[i];
                        }
                        throw new Exception("Cannot access " + String.Join(".", propertyChain) + " because " + mostOfIt + " is not an object, but rather of type: " + value.Type);
                    }
                }
                else
                {
                    // Only Set fills in missing intermediate levels, and always with a new
                    // DatabaseObject, even when the next segment looks like an index. Get and
                    // Remove return null when a level is missing.
                    if (action == DeepActionType.Set)
                    {
                        DatabaseObject newO = new DatabaseObject();
                        // The placeholder is written straight into the map, so the Set checks and
                        // the InObjectGraph update are not applied to it.
                        Values[key] = new DbValue.DbObject(newO);
                        return newO.Core.deepAction(propertyChain, chainIndex + 1, action, setValue);
                    }
                    else
                    {
                        return null;
                    }
                }

            }
            else
            {
                switch (action)
                {
                    case DeepActionType.Get:
                        DbValue value;
                        if (Values.TryGetValue(key, out value))
                        {
                            return value;
                        }
                        else
                        {
                            return null;
                        }
                    case DeepActionType.Set:
                        // Set and Remove on the final segment always return null, so DeepSet
                        // returns null even on success.
                        Set(key, setValue);
                        return null;
                    case DeepActionType.Remove:
                        Remove(key);
                        return null;
                    default:
                        throw new Exception("Unknown deep action:" + action);
                }
            }
        }

        /// <summary>
        /// A missing path and a missing final key both arrive here as null. Either throws or
        /// returns null, depending on throwOnMissing.
        /// </summary>
        internal DbValue DeepGet(string property, bool throwOnMissing)
        {
            DbValue target = PerformDeepAction(property, DeepActionType.Get, null);
            if (target != null)
            {
                return target;
            }
            else
            {
                if (throwOnMissing)
                {
                    throw new Exception("Property does not exist: " + property);
                }
                else
                {
                    return null;
                }
            }
        }



        internal DbValue DeepSet(string property, DbValue value)
        {
            return PerformDeepAction(property, DeepActionType.Set, value);
        }
    }


    /// <summary>
    /// String-keyed core for database objects, filled from the channel's named properties. Path
    /// segments are used as keys unchanged.
    /// </summary>
    class DatabaseObjectCore : IDatabaseObject<string>
    {
        List<Channel.ObjectProperty> properties;
        public DatabaseObjectCore(List<Channel.ObjectProperty> properties)
        {
			// Cores built from channel data start marked as part of a graph, so Set refuses to
			// attach them under another object.
			InObjectGraph = true;
            this.properties = properties;
        }

        public override void AddInitialValues(IDictionary<string, DbValue> dict)
        {
            if (properties != null)
            {
                foreach (Channel.ObjectProperty p in properties)
                {
                    // A property with no name gets a key with a fresh GUID appended, so several
                    // nameless properties never overwrite each other. Duplicate names keep the
                    // last value.
                    dict[p.Name == null ? "property_key_not_found_" + Guid.NewGuid().ToString() : p.Name] = new DbValueBackedByDbValue(p.Value);
                }
            }
        }

        public override string MakeKey(string value)
        {
            return value;
        }
    }
}
