/*
 * Stores named values for an object that can be nested or saved in BigDB, forwarding every read,
 * write, count and enumeration to the Core it wraps. Typed getters resolve property expressions
 * through Core.DeepGet, setters wrap the value in the matching DbValue subtype before
 * Core.DeepSet, and Remove, Contains and TryGetValue go through PerformDeepAction. Every Save
 * overload funnels into the four-argument form, which checks that an owner is set and then hands
 * this object to BigDB.InternalDoSaveChanges. Only the protected constructor sets owner, table,
 * key and version, and identifier916 is the subclass shown using it, also recording the
 * server-supplied properties as the core's ServerState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PlayerEvriVex;
using System.Text;

namespace PlayerEvriVex {
	
	/// <summary>
	/// A collection of name/value pairs that can be nested as well as stored in a database.
	/// </summary>
	public class DatabaseObject : IEnumerable<KeyValuePair<string,object>>
	{
		#region Fields
		/// <summary>
		/// Holds the values themselves; nothing in this class keeps its own copy of the properties.
		/// </summary>
		internal Internal.IDatabaseObject<string> Core;
		/// <summary>
		/// Stays null for objects made with the public constructor or identifier916's core-only
		/// constructor, which makes ExistsInDatabase false and Save throw.
		/// </summary>
		protected BigDB owner = null;
		/// <summary>
		/// Passed unchanged to InternalDoSaveChanges on every save; it is false unless the
		/// protected constructor sets it.
		/// </summary>
		private readonly bool createIfMissingSave;
		/// <summary>
		/// The name of the table in the database where this database-object is / will be saved
		/// </summary>
		public readonly string Table;
		/// <summary>
		/// The key used to save this database-object in an underlying database table
		/// </summary>
		public readonly string Key;
		/// <summary>
		/// The version of this DatabaseObject.
		/// </summary>
		internal string Version;
		#endregion
		
		#region Properties
		/// <summary>
		/// True if this database-object is the root-object in a table, which has been loaded or previously saved.
		/// </summary>
		public bool ExistsInDatabase {
			get { return owner!=null; }
		}
		#endregion
		
		#region Public functions
		/// <summary>
		/// Saves all changes to the database.
		/// </summary>
		public void Save() {
			// Missing flags default to false and missing callbacks to null, and every overload
			// ends up in the four-argument Save.
			Save(false,false,null,null);
		}
		/// <summary>
		/// Saves all changes to the database using the optimisticLock parameter.
		/// </summary>
		public void Save(bool useOptimisticLock) {
			Save(useOptimisticLock,false,null,null);
		}
		/// <summary>
		/// Saves all changes to the database using the optimisticLock and fullOverwrite parameters.
		/// </summary>
		public void Save(bool useOptimisticLock, bool fullOverwrite) {
			Save(useOptimisticLock,fullOverwrite,null,null);
		}
		/// <summary>
		/// Saves all changes to the database, using a successcallback
		/// </summary>
		public void Save(Callback successCallback) {
			// Reaches the four-argument form through the three-argument overload, which supplies
			// the null error callback.
			Save(false,false,successCallback);
		}
		/// <summary>
		/// Saves all changes to the database, using a successcallback, and an ayncErrorCallback
		/// </summary>
		public void Save(Callback successCallback, Callback<PlayerIOError> errorCallback) {
			Save(false,false,successCallback,errorCallback);
		}
		/// <summary>
		/// Saves all changes to the database, using the useOptimisticLock and a successcallback
		/// </summary>
		public void Save(bool useOptimisticLock, Callback successCallback) {
			Save(useOptimisticLock,false,successCallback);
		}
		/// <summary>
		/// Saves all changes to the database, using the useOptimisticLock and both a successcallback and an ayncErrorCallback
		/// </summary>
		public void Save(bool useOptimisticLock, Callback successCallback, Callback<PlayerIOError> errorCallback) {
			Save(useOptimisticLock,false,successCallback,errorCallback);
		}
		/// <summary>
		/// Saves all changes to the database, using useOptimisticLock, fullOverwrite and  a successcallback
		/// </summary>
		public void Save(bool useOptimisticLock, bool fullOverwrite, Callback successCallback) {
			Save(useOptimisticLock, fullOverwrite, successCallback, null);
		}
		/// <summary>
		/// Saves all changes to the database, using both a successcallback and an ayncErrorCallback
		/// </summary>
		public void Save(bool useOptimisticLock, bool fullOverwrite, Callback successCallback, Callback<PlayerIOError> errorCallback) {
			// Runs before owner is dereferenced, so an unowned object raises PlayerIOError with
			// GeneralError rather than failing on a null owner.
			assertAllowSave(fullOverwrite);
			// The object is saved as a one-element batch containing only itself.
			owner.InternalDoSaveChanges(useOptimisticLock,fullOverwrite,createIfMissingSave,new DatabaseObject[]{this}, successCallback, errorCallback);
		}
		void assertAllowSave(bool fullOverwrite) {
			if (owner==null) throw new PlayerIOError(ErrorCode.GeneralError,"Can only save database objects that are root objects in BigDB");
		}
		#region Constructors
		public DatabaseObject() {
			// The object has no owner, table, key or version, so it can be filled or nested inside
			// another object, but calling Save on it throws.
			Core = new Internal.NewDatabaseObjectCore();
		}
		/// <summary>
		/// Protected, so only subclasses can bind an object to a BigDB owner and to a table and
		/// key.
		/// </summary>
		protected DatabaseObject(BigDB owner, string table, string key, string version, Internal.IDatabaseObject<string> core, bool createIfMissingSave) {
			this.owner = owner;
			this.Table = table;
			this.Key = key;
			this.Version = version;
			this.Core = core;
			this.createIfMissingSave = createIfMissingSave;
		}
		#endregion
		#region Overrides
		/// <summary>
		/// Returns a Json based presentation of the object and its properties
		/// </summary>
		public override string ToString() {
			return Core.ToString();
		}
		#endregion
		#endregion

		#region Base Implementation forwards
		/// <summary>
		/// Counts only the top-level entries of Core.Values; values inside nested objects are not
		/// included.
		/// </summary>
		public int Count { get { return ((ICollection<KeyValuePair<string, Internal.DbValue>>)Core.Values).Count; } }
		/// <summary>
		/// The indexer is read-only and behaves like GetValue, giving null for a missing path.
		/// </summary>
		public object this[string propertyExpression] { get { return GetValue(propertyExpression); } }
		public ICollection<string> Properties { get { return Core.Values.Keys; } }

		/// <summary>
		/// Each DbValue is converted with GetAsObject only when the enumeration reaches it.
		/// </summary>
		public IEnumerator<KeyValuePair<string,object>> GetEnumerator() {
			foreach (var kv in (IEnumerable<KeyValuePair<string, Internal.DbValue>>)Core.Values) yield return new KeyValuePair<string, object>(kv.Key,kv.Value.GetAsObject());
		}
		/// <summary>
		/// The non-generic enumerator yields the raw DbValue pairs, whereas the generic one
		/// converts each value to a plain object.
		/// </summary>
		System.Collections.IEnumerator IEnumerable.GetEnumerator() { return ((IEnumerable<KeyValuePair<string, Internal.DbValue>>)Core.Values).GetEnumerator(); }

		public void Clear() {
			// The keys are copied into an array first, so that Remove changes Core.Values without
			// running over the live key collection it is altering.
			var array = new string[Core.Values.Keys.Count];
			Core.Values.Keys.CopyTo(array, 0);
			// Each top-level key is passed to Remove as a property expression, which removes the
			// whole entry including anything nested under it.
			Array.ForEach(array,k => Remove(k));
		}
		public DatabaseObject Remove(string propertyExpression) {
			// Returns this so that removals and sets can be chained.
			Core.PerformDeepAction(propertyExpression,Internal.DeepActionType.Remove,null);
			return this;
		}
		public bool Contains(string propertyExpression) {
			// A property counts as present when the Get action returns a non-null DbValue.
			return Core.PerformDeepAction(propertyExpression,Internal.DeepActionType.Get,null)!=null;
		}
		public bool TryGetValue(string propertyExpression, out object value) {
			var property = Core.PerformDeepAction(propertyExpression,Internal.DeepActionType.Get,null);
			if (property != null) {
				value = property.GetAsObject();
				return true;
			}
			value = null;
			return false;
		}
		public object GetValue(string propertyExpression) {
			// With false, a missing path comes back as null, and this method returns null in that
			// case.
			var result = Core.DeepGet(propertyExpression,false);
			if (result!=null)
				return result.GetAsObject();
			return null;
		}
		public string GetString(string propertyExpression) {
			// The required getters pass true to DeepGet and use its result directly, while the
			// defaulted overloads pass false and fall back when the result is null. The same
			// pairing repeats for every type below.
			return Core.DeepGet(propertyExpression,true).GetString();
		}
		public string GetString(string propertyExpression, string defaultValue) {
			var result = Core.DeepGet(propertyExpression,false);
			// The default is used only when nothing is stored at the path; a value that is present
			// is converted by GetString whatever its stored type.
			if (result==null) return defaultValue;
			return result.GetString();
		}
		public int GetInt(string propertyExpression) {
			return Core.DeepGet(propertyExpression,true).GetInt();
		}
		public int GetInt(string propertyExpression, int defaultValue) {
			var result = Core.DeepGet(propertyExpression,false);
			if (result==null) return defaultValue;
			return result.GetInt();
		}
		public uint GetUInt(string propertyExpression) {
			return Core.DeepGet(propertyExpression,true).GetUInt();
		}
		public uint GetUInt(string propertyExpression, uint defaultValue) {
			var result = Core.DeepGet(propertyExpression,false);
			if (result==null) return defaultValue;
			return result.GetUInt();
		}
		public long GetLong(string propertyExpression) {
			return Core.DeepGet(propertyExpression,true).GetLong();
		}
		public long GetLong(string propertyExpression, long defaultValue) {
			var result = Core.DeepGet(propertyExpression,false);
			if (result==null) return defaultValue;
			return result.GetLong();
		}
		public bool GetBool(string propertyExpression) {
			return Core.DeepGet(propertyExpression,true).GetBool();
		}
		public bool GetBool(string propertyExpression, bool defaultValue) {
			var result = Core.DeepGet(propertyExpression,false);
			if (result==null) return defaultValue;
			return result.GetBool();
		}
		public float GetFloat(string propertyExpression) {
			return Core.DeepGet(propertyExpression,true).GetFloat();
		}
		public float GetFloat(string propertyExpression, float defaultValue) {
			var result = Core.DeepGet(propertyExpression,false);
			if (result==null) return defaultValue;
			return result.GetFloat();
		}
		public double GetDouble(string propertyExpression) {
			return Core.DeepGet(propertyExpression,true).GetDouble();
		}
		public double GetDouble(string propertyExpression, double defaultValue) {
			var result = Core.DeepGet(propertyExpression,false);
			if (result==null) return defaultValue;
			return result.GetDouble();
		}
		/// <summary>
		/// Like GetObject and GetArray, this getter has no required form and returns null for a
		/// missing path.
		/// </summary>
		public byte[] GetBytes(string propertyExpression) {
			var result =Core.DeepGet(propertyExpression,false);
			if (result!=null)
				return result.GetBytes();
			return null;
		}
		public byte[] GetBytes(string propertyExpression, byte[] defaultValue) {
			var result =Core.DeepGet(propertyExpression,false);
			if (result==null) return defaultValue;
			return result.GetBytes();
		}
		public DateTime GetDateTime(string propertyExpression) {
			return Core.DeepGet(propertyExpression,true).GetDateTime();
		}
		public DateTime GetDateTime(string propertyExpression, DateTime defaultValue) {
			var result = Core.DeepGet(propertyExpression,false);
			if (result==null) return defaultValue;
			return result.GetDateTime();
		}
		public DatabaseObject GetObject(string propertyExpression) {
			var result =Core.DeepGet(propertyExpression,false);
			if (result!=null)
				return result.GetObject();
			return null;
		}
		public DatabaseArray GetArray(string propertyExpression) {
			var result =Core.DeepGet(propertyExpression,false);
			if (result!=null)
				return result.GetArray();
			return null;
		}

		public DatabaseObject Set(string propertyExpression, string value) {
			// Each Set wraps the value in the DbValue subtype of the overload the compiler chose,
			// so the stored type follows the argument's static type. For example, Set("a", 5)
			// stores a DbInt, while Set("a", 5L) stores a DbLong.
			Core.DeepSet(propertyExpression,new Internal.DbValue.DbString(value));
			return this;
		}
		public DatabaseObject Set(string propertyExpression, int value) {
			Core.DeepSet(propertyExpression,new Internal.DbValue.DbInt(value));
			return this;
		}
		public DatabaseObject Set(string propertyExpression, uint value) {
			Core.DeepSet(propertyExpression,new Internal.DbValue.DbUInt(value));
			return this;
		}
		public DatabaseObject Set(string propertyExpression, long value) {
			Core.DeepSet(propertyExpression,new Internal.DbValue.DbLong(value));
			return this;
		}
		public DatabaseObject Set(string propertyExpression, bool value) {
			Core.DeepSet(propertyExpression,new Internal.DbValue.DbBool(value));
			return this;
		}
		public DatabaseObject Set(string propertyExpression, float value) {
			Core.DeepSet(propertyExpression,new Internal.DbValue.DbFloat(value));
			return this;
		}
		public DatabaseObject Set(string propertyExpression, double value) {
			Core.DeepSet(propertyExpression,new Internal.DbValue.DbDouble(value));
			return this;
		}
		public DatabaseObject Set(string propertyExpression, byte[] value) {
			Core.DeepSet(propertyExpression,new Internal.DbValue.DbByteArray(value));
			return this;
		}
		public DatabaseObject Set(string propertyExpression, DateTime value) {
			Core.DeepSet(propertyExpression,new Internal.DbValue.DbDateTime(value));
			return this;
		}
		public DatabaseObject Set(string propertyExpression, DatabaseObject value) {
			// A nested object is stored through a DbObject wrapper, so it can be read back with
			// GetObject or a deeper property expression.
			Core.DeepSet(propertyExpression,new Internal.DbValue.DbObject(value));
			return this;
		}
		public DatabaseObject Set(string propertyExpression, DatabaseArray value) {
			Core.DeepSet(propertyExpression,new Internal.DbValue.DbArray(value));
			return this;
		}
		#endregion

	}
}

namespace PlayerEvriVex.Internal {
	/// <summary>
	/// A subclass that reaches the protected constructor, either binding a new object to a BigDB
	/// owner from a property list or wrapping an existing core.
	/// </summary>
	class identifier916 : DatabaseObject {
		/// <summary>
		/// The core is built from the properties, and the same list is then recorded as
		/// ServerState, so the core keeps the values as they were received alongside its editable
		/// state.
		/// </summary>
		public identifier916(PlayerEvriVex.BigDB owner, string table, string key, string version, List<Channel.ObjectProperty> properties, bool createIfMissingSave) : base(owner, table, key, version, new DatabaseObjectCore(properties), createIfMissingSave) {
			IDatabaseObject<string>.GetCore(this).ServerState = properties;
		}
		/// <summary>
		/// Wraps an existing core with no owner, table, key or version, so ExistsInDatabase is
		/// false and Save throws.
		/// </summary>
		public identifier916(Internal.IDatabaseObject<string> core) : base(null,null,null,null,core,false) {}
	}
}
