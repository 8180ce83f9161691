using System;
using System.Collections;
using System.Collections.Generic;

namespace PlayerEvriVex
{
	public class DatabaseArray : IEnumerable<object>
	{
        internal Internal.IDatabaseObject<int> Core;
        public DatabaseArray() { Core = new Internal.NewDatabaseArrayCore(); }
        /// <summary>
        /// count is rebuilt from the highest key in the supplied core, so a core with keys {0,5}
        /// yields Count 6 even though only two entries exist. An empty core gives 0.
        /// </summary>
        protected DatabaseArray(Internal.IDatabaseObject<int> core) { Core = core; foreach (var kvp in Core.Values) count = Math.Max(count, kvp.Key + 1); }
		private int count;
		public int Count
		{
            get { return count; }
			set
			{
                var toRemove = new List<int>();
                // The keys are collected first because RemoveAt changes the dictionary, and it
                // cannot be changed while being enumerated.
                foreach (var kvp in Core.Values) if (kvp.Key >= value) toRemove.Add(kvp.Key);
                // Removal goes from the highest key down. RemoveAt shifts the entries above the
                // removed one, so going bottom-up would move later doomed entries onto indexes
                // that were already handled. Key order comes from the dictionary enumeration, so
                // the reverse only means high-to-low if that order is ascending.
                toRemove.Reverse(); toRemove.ForEach(k => RemoveAt(k));
				// Setting a larger value only raises count and adds no entries. The gap between
				// the old and new count holds nothing, and the next Add lands at the new count.
				count = value;
			}
		}
		/// <summary>
		/// Clearing goes through the Count setter, so every entry is removed with RemoveAt, not by
		/// dropping the core.
		/// </summary>
		public void Clear() { Count = 0; }
		public void RemoveAt(int index)
		{
            // Removing a missing index does nothing, so no shift happens and count stays
            // unchanged.
            if (!Core.Values.ContainsKey(index)) return;
            Internal.DbValue next;
            // Shift every contiguous entry above the removed slot down by one, one at a time: the
            // entry at index+1 moves to index, then the loop advances. The walk stops at the first
            // gap, so entries beyond a hole keep their indexes. Example: keys {0,1,2,4},
            // RemoveAt(1) moves 2 to 1, then finds no key 3 and stops, giving {0,1,4}.
            while (Core.Values.TryGetValue(index + 1, out next)) { Core.Remove(index + 1); Core.Set(index, next); index++; }
            // After the shift, index points at the last slot of the contiguous run, which now
            // holds a duplicate of its neighbour below, or the removed entry itself if nothing
            // followed.
            Core.Values.Remove(index);
            // Count shrinks only when the removed slot was the top one, and then drops past every
            // trailing gap. With keys {0,3} and count 4, RemoveAt(3) leaves count at 1, not 3. A
            // removal lower down leaves count unchanged even when entries shifted down.
            if (index == count - 1) while (count > 0 && !Contains(count - 1)) count--;
		}
		public override string ToString() { return Core.ToString(); }
		/// <summary>
		/// The indexer is read-only and throws on a missing entry, just like GetValue(int).
		/// </summary>
		public object this[int index] { get { return GetValue(index); } }

		#region Enumeration
        /// <summary>
        /// The non-generic enumerator yields the raw stored entries, while the generic one below
        /// yields the values converted by GetAsObject. The two give different element types for the
        /// same array.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() { return ((IEnumerable<Internal.DbValue>)Core.Values.Values).GetEnumerator(); }
        /// <summary>
        /// Only present entries are yielded, so gaps below Count are skipped and the number of
        /// items can be smaller than Count.
        /// </summary>
        IEnumerator<object> IEnumerable<object>.GetEnumerator() { foreach (var kvp in Core.Values) yield return kvp.Value.GetAsObject(); }
        /// <summary>
        /// Gives the keys of present entries in dictionary order, which lets callers tell which
        /// slots below Count are filled.
        /// </summary>
        public IEnumerable<int> Indexes { get { foreach (var kvp in Core.Values) yield return kvp.Key; } }
        public IEnumerable<KeyValuePair<int, object>> IndexesAndValues { get { foreach (var kvp in Core.Values) yield return new KeyValuePair<int, object>(kvp.Key, kvp.Value.GetAsObject()); } }
		#endregion

		#region Internal Getters & Setters
		public bool Contains(int index) { return Core.Values.ContainsKey(index); }
        /// <summary>
        /// With throwOnMissing false a missing index gives null, and the defaulting getters rely on
        /// that. Otherwise a missing index throws a plain Exception that names the index.
        /// </summary>
        Internal.DbValue get(int index, bool throwOnMissing) { Internal.DbValue result; if (Core.Values.TryGetValue(index, out result)) return result; else if (!throwOnMissing) return null; else throw new Exception("Array does not have entry at: " + index); }
        /// <summary>
        /// count covers the highest index ever set, so setting index 10 on an empty array makes
        /// Count 11 with slots 0 to 9 absent.
        /// </summary>
        Internal.DbValue set(int index, Internal.DbValue value) { Core.Set(index, value); count = Math.Max(count, index + 1); return value; }
        /// <summary>
        /// Appends at count, not at the highest key plus one. count can be larger than every key
        /// after a Count raise or after a gap, so an append can leave holes below it.
        /// </summary>
        Internal.DbValue add(Internal.DbValue value) { Core.Set(count, value); count++; return value; }
        Internal.DbValue insert(int index, Internal.DbValue value)
        {
            Internal.DbValue existing; Core.Values.TryGetValue(index, out existing); Core.Set(index, value);
            // Push displaced entries up one slot at a time until an empty slot absorbs the last
            // one. Like RemoveAt, the shift stops at the first gap. With keys {0,1,3}, inserting
            // at 0 moves 0 to 1 and 1 to 2, then stops, so 3 stays put.
            while (existing != null) { index++; Internal.DbValue next; Core.Values.TryGetValue(index, out next); Core.Values[index] = existing; existing = next; }
            // index now names the highest slot written. Count grows to cover it but never shrinks,
            // so inserting into a gap below count leaves count as it was.
            count = Math.Max(count, index + 1);
            return value;
        }
        /// <summary>Gets a value present at the specified index position.</summary>
        public object GetValue(int index) { return get(index, true).GetAsObject(); }
        /// <summary>Gets a string value present at the specified index position.</summary>
        public string GetString(int index) { return get(index, true).GetString(); }
        /// <summary>Gets a string value present at the specified index position.
        /// If no value exists at the specified property, <paramref name="defaultValue"/> will be returned.</summary>
        public string GetString(int index, string defaultValue) { var o = get(index, false); if (o == null) return defaultValue; else return o.GetString(); }
        /// <summary>Gets an int value present at the specified index position.</summary>
        public int GetInt(int index) { return get(index, true).GetInt(); }
        /// <summary>Gets an int value present at the specified index position.
        /// If no value exists at the specified property, <paramref name="defaultValue"/> will be returned.</summary>
        public int GetInt(int index, int defaultValue) { var o = get(index, false); if (o == null) return defaultValue; else return o.GetInt(); }
        /// <summary>Gets an unsigned integer value present at the specified index position.</summary>
        public uint GetUInt(int index) { return get(index, true).GetUInt(); }
        /// <summary>Gets an unsigned integer value present at the specified index position.
        /// If no value exists at the specified property, <paramref name="defaultValue"/> will be returned.</summary>
        public uint GetUInt(int index, uint defaultValue) { var o = get(index, false); if (o == null) return defaultValue; else return o.GetUInt(); }
        /// <summary>Gets a 64-bit integer value present at the specified index position.</summary>
        public long GetLong(int index) { return get(index, true).GetLong(); }
        /// <summary>Gets a 64-bit integer value present at the specified index position.
        /// If no value exists at the specified property, <paramref name="defaultValue"/> will be returned.</summary>
        public long GetLong(int index, long defaultValue) { var o = get(index, false); if (o == null) return defaultValue; else return o.GetLong(); }
        /// <summary>Gets a boolean value present at the specified index position.</summary>
        public bool GetBool(int index) { return get(index, true).GetBool(); }
        /// <summary>Gets a boolean value present at the specified index position.
        /// If no value exists at the specified property, <paramref name="defaultValue"/> will be returned.</summary>
        public bool GetBool(int index, bool defaultValue) { var o = get(index, false); if (o == null) return defaultValue; else return o.GetBool(); }
        /// <summary>Gets a float value present at the specified index position.</summary>
        public float GetFloat(int index) { return get(index, true).GetFloat(); }
        /// <summary>Gets a float value present at the specified index position.
        /// If no value exists at the specified property, <paramref name="defaultValue"/> will be returned.</summary>
        public float GetFloat(int index, float defaultValue) { var o = get(index, false); if (o == null) return defaultValue; else return o.GetFloat(); }
        /// <summary>Gets a double value present at the specified index position.</summary>
        public double GetDouble(int index) { return get(index, true).GetDouble(); }
        /// <summary>Gets a double value present at the specified index position.
        /// If no value exists at the specified property, <paramref name="defaultValue"/> will be returned.</summary>
        public double GetDouble(int index, double defaultValue) { var o = get(index, false); if (o == null) return defaultValue; else return o.GetDouble(); }
        /// <summary>Gets a byte array present at the specified index position.</summary>
        public byte[] GetBytes(int index) { return get(index, true).GetBytes(); }
        /// <summary>Gets a byte array present at the specified index position.
        /// If no value exists at the specified property, <paramref name="defaultValue"/> will be returned.</summary>
        public byte[] GetBytes(int index, byte[] defaultValue) { var o = get(index, false); if (o == null) return defaultValue; else return o.GetBytes(); }
        /// <summary>Gets a DateTime value present at the specified index position.</summary>
        public DateTime GetDateTime(int index) { return get(index, true).GetDateTime(); }
        /// <summary>Gets a DateTime value present at the specified index position.
        /// If no value exists at the specified property, <paramref name="defaultValue"/> will be returned.</summary>
        public DateTime GetDateTime(int index, DateTime defaultValue) { var o = get(index, false); if (o == null) return defaultValue; else return o.GetDateTime(); }
        /// <summary>Gets a DatabaseObject present at the specified index position.</summary>
        public DatabaseObject GetObject(int index) { return get(index, true).GetObject(); }
        /// <summary>Gets a DatbaseArray present at the specified index position.</summary>
        public DatabaseArray GetArray(int index) { return get(index, true).GetArray(); }
		/// <summary>Sets a string value at the specified index position.</summary>
        public DatabaseArray Set(int index, string value) { set(index, new Internal.DbValue.DbString(value)); return this; }
		/// <summary>Sets a int value at the specified index position.</summary>
        public DatabaseArray Set(int index, int value) { set(index, new Internal.DbValue.DbInt(value)); return this; }
		/// <summary>Sets a unsigned int value at the specified index position.</summary>
		public DatabaseArray Set(int index, uint value) { set(index, new Internal.DbValue.DbUInt(value)); return this; }
		/// <summary>Sets a long value at the specified index position.</summary>
        public DatabaseArray Set(int index, long value) { set(index, new Internal.DbValue.DbLong(value)); return this; }
		/// <summary>Sets a bool value at the specified index position.</summary>
        public DatabaseArray Set(int index, bool value) { set(index, new Internal.DbValue.DbBool(value)); return this; }
		/// <summary>Sets a float value at the specified index position.</summary>
        public DatabaseArray Set(int index, float value) { set(index, new Internal.DbValue.DbFloat(value)); return this; }
		/// <summary>Sets a double value at the specified index position.</summary>
        public DatabaseArray Set(int index, double value) { set(index, new Internal.DbValue.DbDouble(value)); return this; }
        /// <summary>Sets a bytearray value at the specified index position.</summary>
        public DatabaseArray Set(int index, byte[] value) { set(index, new Internal.DbValue.DbByteArray(value)); return this; }
        /// <summary>Sets a DateTime value at the specified index position.</summary>
        public DatabaseArray Set(int index, DateTime value) { set(index, new Internal.DbValue.DbDateTime(value)); return this; }
		/// <summary>Sets a DatabaseObject value at the specified index position.</summary>
        public DatabaseArray Set(int index, DatabaseObject value) { set(index, new Internal.DbValue.DbObject(value)); return this; }
		/// <summary>Sets a DatabaseArray value at the specified index position.</summary>
        public DatabaseArray Set(int index, DatabaseArray value) { set(index, new Internal.DbValue.DbArray(value)); return this; }
		/// <summary>Inserts a string value at the specified index position, moving all following items toward the end of the collection.</summary>
        public DatabaseArray Insert(int index, string value) { insert(index, new Internal.DbValue.DbString(value)); return this; }
        /// <summary>Inserts a int value at the specified index position, moving all following items toward the end of the collection.</summary>
        public DatabaseArray Insert(int index, int value) { insert(index, new Internal.DbValue.DbInt(value)); return this; }
		/// <summary>Insert a unsigned int value at the specified index position, moving all following items toward the end of the collection.</summary>
		public DatabaseArray Insert(int index, uint value) { insert(index, new Internal.DbValue.DbUInt(value)); return this; }
		/// <summary>Inserts a long value at the specified index position, moving all following items toward the end of the collection.</summary>
        public DatabaseArray Insert(int index, long value) { insert(index, new Internal.DbValue.DbLong(value)); return this; }
		/// <summary>Inserts a bool value at the specified index position, moving all following items toward the end of the collection.</summary>
        public DatabaseArray Insert(int index, bool value) { insert(index, new Internal.DbValue.DbBool(value)); return this; }
		/// <summary>Inserts a float value at the specified index position, moving all following items toward the end of the collection.</summary>
        public DatabaseArray Insert(int index, float value) { insert(index, new Internal.DbValue.DbFloat(value)); return this; }
		/// <summary>Inserts a double value at the specified index position, moving all following items toward the end of the collection.</summary>
        public DatabaseArray Insert(int index, double value) { insert(index, new Internal.DbValue.DbDouble(value)); return this; }
        /// <summary>Inserts a bytearray value at the specified index position, moving all following items toward the end of the collection.</summary>
        public DatabaseArray Insert(int index, byte[] value) { insert(index, new Internal.DbValue.DbByteArray(value)); return this; }
        /// <summary>Inserts a DateTime value at the specified index position, moving all following items toward the end of the collection.</summary>
        public DatabaseArray Insert(int index, DateTime value) { insert(index, new Internal.DbValue.DbDateTime(value)); return this; }
		/// <summary>Inserts a DatabaseObject value at the specified index position, moving all following items toward the end of the collection.</summary>
        public DatabaseArray Insert(int index, DatabaseObject value) { insert(index, new Internal.DbValue.DbObject(value)); return this; }
		/// <summary>Inserts a DatabaseArray value at the specified index position, moving all following items toward the end of the collection.</summary>
        public DatabaseArray Insert(int index, DatabaseArray value) { insert(index, new Internal.DbValue.DbArray(value)); return this; }
		/// <summary>Add a string value at the end of this array.</summary>
        public DatabaseArray Add(string value) { add(new Internal.DbValue.DbString(value)); return this; }
        /// <summary>Add a int value at the end of this array.</summary>
        public DatabaseArray Add(int value) { add(new Internal.DbValue.DbInt(value)); return this; }
		/// <summary>Add a unsigned int value at the end of this array.</summary>
		public DatabaseArray Add(uint value) { add(new Internal.DbValue.DbUInt(value)); return this; }
		/// <summary>Add a long value at the end of this array.</summary>
        public DatabaseArray Add(long value) { add(new Internal.DbValue.DbLong(value)); return this; }
		/// <summary>Add a bool value at the end of this array.</summary>
        public DatabaseArray Add(bool value) { add(new Internal.DbValue.DbBool(value)); return this; }
		/// <summary>Add a float value at the end of this array.</summary>
        public DatabaseArray Add(float value) { add(new Internal.DbValue.DbFloat(value)); return this; }
		/// <summary>Add a double value at the end of this array.</summary>
        public DatabaseArray Add(double value) { add(new Internal.DbValue.DbDouble(value)); return this; }
        /// <summary>Add a bytearray value at the end of this array.</summary>
        public DatabaseArray Add(byte[] value) { add(new Internal.DbValue.DbByteArray(value)); return this; }
        /// <summary>Add a DateTime value at the end of this array.</summary>
        public DatabaseArray Add(DateTime value) { add(new Internal.DbValue.DbDateTime(value)); return this; }
		/// <summary>Add a DatabaseObject value at the end of this array.</summary>
        public DatabaseArray Add(DatabaseObject value) { add(new Internal.DbValue.DbObject(value)); return this; }
		/// <summary>Add a DatabaseArray value at the end of this array.</summary>
        public DatabaseArray Add(DatabaseArray value) { add(new Internal.DbValue.DbArray(value)); return this; }
		#endregion

        /// <summary>
        /// A path removal goes straight through the core, without the shifting done by RemoveAt and
        /// without updating count.
        /// </summary>
        public DatabaseArray Remove(string propertyExpression) { Core.PerformDeepAction(propertyExpression, Internal.DeepActionType.Remove, null); return this; }
        /// <summary>
        /// This overload takes a string expression, so Contains("3") walks a path through the core
        /// while Contains(3) checks a single slot in this array.
        /// </summary>
        public bool Contains(string propertyExpression) { return Core.PerformDeepAction(propertyExpression, Internal.DeepActionType.Get, null) != null; }
        public bool TryGetValue(string propertyExpression, out object value) { var v = Core.PerformDeepAction(propertyExpression, Internal.DeepActionType.Get, null); if (v != null) { value = v.GetAsObject(); return true; } value = null; return false; }
        /// <summary>
        /// Unlike GetValue(int), the path form gives null for a missing entry instead of throwing.
        /// </summary>
        public object GetValue(string propertyExpression) { var o = Core.DeepGet(propertyExpression, false); if (o != null) return o.GetAsObject(); else return null; }
        public string GetString(string propertyExpression) { return Core.DeepGet(propertyExpression, true).GetString(); }
        public string GetString(string propertyExpression, string defaultValue) { var o = Core.DeepGet(propertyExpression, false); if (o == null) return defaultValue; else return o.GetString(); }
        public int GetInt(string propertyExpression) { return Core.DeepGet(propertyExpression, true).GetInt(); }
        public int GetInt(string propertyExpression, int defaultValue) { var o = Core.DeepGet(propertyExpression, false); if (o == null) return defaultValue; else return o.GetInt(); }
        public uint GetUInt(string propertyExpression) { return Core.DeepGet(propertyExpression, true).GetUInt(); }
        public uint GetUInt(string propertyExpression, uint defaultValue) { var o = Core.DeepGet(propertyExpression, false); if (o == null) return defaultValue; else return o.GetUInt(); }
        public long GetLong(string propertyExpression) { return Core.DeepGet(propertyExpression, true).GetLong(); }
        public long GetLong(string propertyExpression, long defaultValue) { var o = Core.DeepGet(propertyExpression, false); if (o == null) return defaultValue; else return o.GetLong(); }
        public bool GetBool(string propertyExpression) { return Core.DeepGet(propertyExpression, true).GetBool(); }
        public bool GetBool(string propertyExpression, bool defaultValue) { var o = Core.DeepGet(propertyExpression, false); if (o == null) return defaultValue; else return o.GetBool(); }
        public float GetFloat(string propertyExpression) { return Core.DeepGet(propertyExpression, true).GetFloat(); }
        public float GetFloat(string propertyExpression, float defaultValue) { var o = Core.DeepGet(propertyExpression, false); if (o == null) return defaultValue; else return o.GetFloat(); }
        public double GetDouble(string propertyExpression) { return Core.DeepGet(propertyExpression, true).GetDouble(); }
        public double GetDouble(string propertyExpression, double defaultValue) { var o = Core.DeepGet(propertyExpression, false); if (o == null) return defaultValue; else return o.GetDouble(); }
        /// <summary>
        /// Unlike the other single-argument path getters, this one gives null for a missing entry
        /// instead of throwing. GetObject and GetArray below work the same way.
        /// </summary>
        public byte[] GetBytes(string propertyExpression) { var o = Core.DeepGet(propertyExpression, false); if (o != null) return o.GetBytes(); else return null; }
        public byte[] GetBytes(string propertyExpression, byte[] defaultValue) { var o = Core.DeepGet(propertyExpression, false); if (o == null) return defaultValue; else return o.GetBytes(); }
        public DateTime GetDateTime(string propertyExpression) { return Core.DeepGet(propertyExpression, true).GetDateTime(); }
        public DateTime GetDateTime(string propertyExpression, DateTime defaultValue) { var o = Core.DeepGet(propertyExpression, false); if (o == null) return defaultValue; else return o.GetDateTime(); }
        public DatabaseObject GetObject(string propertyExpression) { var o = Core.DeepGet(propertyExpression, false); if (o != null) return o.GetObject(); else return null; }
        public DatabaseArray GetArray(string propertyExpression) { var o = Core.DeepGet(propertyExpression, false); if (o != null) return o.GetArray(); else return null; }
        /// <summary>
        /// Path setters write through the core without touching count, so a value set at the top
        /// level this way does not change Count until the array is rebuilt from its core.
        /// </summary>
        public DatabaseArray Set(string propertyExpression, string value) { Core.DeepSet(propertyExpression, new Internal.DbValue.DbString(value)); return this; }
        public DatabaseArray Set(string propertyExpression, int value) { Core.DeepSet(propertyExpression, new Internal.DbValue.DbInt(value)); return this; }
        public DatabaseArray Set(string propertyExpression, uint value) { Core.DeepSet(propertyExpression, new Internal.DbValue.DbUInt(value)); return this; }
        public DatabaseArray Set(string propertyExpression, long value) { Core.DeepSet(propertyExpression, new Internal.DbValue.DbLong(value)); return this; }
        public DatabaseArray Set(string propertyExpression, bool value) { Core.DeepSet(propertyExpression, new Internal.DbValue.DbBool(value)); return this; }
        public DatabaseArray Set(string propertyExpression, float value) { Core.DeepSet(propertyExpression, new Internal.DbValue.DbFloat(value)); return this; }
        public DatabaseArray Set(string propertyExpression, double value) { Core.DeepSet(propertyExpression, new Internal.DbValue.DbDouble(value)); return this; }
        public DatabaseArray Set(string propertyExpression, byte[] value) { Core.DeepSet(propertyExpression, new Internal.DbValue.DbByteArray(value)); return this; }
        public DatabaseArray Set(string propertyExpression, DateTime value) { Core.DeepSet(propertyExpression, new Internal.DbValue.DbDateTime(value)); return this; }
        public DatabaseArray Set(string propertyExpression, DatabaseObject value) { Core.DeepSet(propertyExpression, new Internal.DbValue.DbObject(value)); return this; }
        public DatabaseArray Set(string propertyExpression, DatabaseArray value) { Core.DeepSet(propertyExpression, new Internal.DbValue.DbArray(value)); return this; }
	}

	namespace Internal
	{
		/// <summary>
		/// Wraps an existing core through the protected constructor, so count is worked out from
		/// the core's keys instead of starting empty.
		/// </summary>
		class identifier917 : DatabaseArray
		{
			public identifier917(Internal.IDatabaseObject<int> core) : base(core) { }
        }
	}
}
