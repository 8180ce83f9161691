namespace PlayerEvriVex
{
	/// <summary>
	/// The back-end database: database objects by table and key. Internal.BigDB carries the calls.
	/// </summary>
	public abstract class BigDB
	{
		public abstract void CreateObject(string table, string key, DatabaseObject obj, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback);
		public abstract void LoadMyPlayerObject(Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback);
		public abstract void Load(string table, string key, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback);
		public abstract void LoadKeys(string table, string[] keys, Callback<DatabaseObject[]> successCallback, Callback<PlayerIOError> errorCallback);
		public abstract void LoadOrCreate(string table, string key, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback);
		public abstract void LoadKeysOrCreate(string table, string[] keys, Callback<DatabaseObject[]> successCallback, Callback<PlayerIOError> errorCallback);
		public abstract void LoadSingle(string table, string index, object[] indexValue, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback);
		public abstract void LoadRange(string table, string index, object[] indexPath, object start, object stop, int limit, Callback<DatabaseObject[]> successCallback, Callback<PlayerIOError> errorCallback);
		public abstract void DeleteKeys(string table, string[] keys, Callback successCallback, Callback<PlayerIOError> errorCallback);
		public abstract void DeleteRange(string table, string index, object[] indexPath, object start, object stop, Callback successCallback, Callback<PlayerIOError> errorCallback);
		protected abstract void DoSaveChanges(bool useOptimisticLocks, bool fullOverwrite, bool createIfMissing, DatabaseObject[] objects, Callback successCallback, Callback<PlayerIOError> errorCallback);

		/// <summary>
		/// Saves the changes of root database objects (DatabaseObject.Save comes here).
		/// </summary>
		internal void InternalDoSaveChanges(bool useOptimisticLocks, bool fullOverwrite, bool createIfMissing, DatabaseObject[] objects, Callback successCallback, Callback<PlayerIOError> errorCallback)
		{
			DoSaveChanges(useOptimisticLocks, fullOverwrite, createIfMissing, objects, successCallback, errorCallback);
		}
	}
}
