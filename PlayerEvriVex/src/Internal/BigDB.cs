/*
 * Implements the BigDB database API on top of a Channel: each public operation builds a Channel
 * caller message, sends it with CallAsync, and a Convert override turns the server's response into
 * identifier916 objects. Saves go through a lock-guarded queue of SaveObjectsStep entries.
 * startSaves launches queued steps in order and folds later callback-free saves of the same
 * objects into earlier ones. Each step diffs its target properties against the object's last known
 * server state, so only changed properties are sent. When a step completes it clears its objects'
 * saving flags and restarts the queue. Helpers convert DatabaseObject trees and index values into
 * the Channel's property and value types.
 */
using System;
using System.Threading;
using System.Collections.Generic;

namespace PlayerEvriVex.Internal {
	internal class BigDB : PlayerEvriVex.BigDB {
		#region Private Members
		/// <summary>
		/// Channel that every message built here is sent through; set once by the constructor.
		/// </summary>
		Channel connection;
        /// <summary>
        /// Pending save steps in the order they were requested. All reads and writes here happen
        /// under lock on this list, because Done can restart the queue from whatever thread
        /// completes a save.
        /// </summary>
        LinkedList<SaveObjectsStep> queuedSaves = new LinkedList<SaveObjectsStep>();
		#endregion

		#region Constructor
		public BigDB(Channel channel) {
			this.connection = channel;
		}
		#endregion

		#region CreateObject
		public override void CreateObject(string table, string key, DatabaseObject obj, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback) {
			createObjects(table, key, obj).CallAsync(successCallback, errorCallback);
		}

		/// <summary>
		/// Builds a one-object create request. The same property list is sent to the server and
		/// later becomes the returned object's content.
		/// </summary>
		private CreateObjectMessage createObjects(string table, string key, DatabaseObject obj) {
			var mprops = getAllProperties(obj);
            // Properties is also kept on the message so that Convert can build the result without
            // reading properties back from the response.
            return new CreateObjectMessage {
				Channel = connection,
				Owner = this,
				Table = table,
				Properties = mprops,
				Objects = new List<Channel.NewBigDBObject>(1) {
					new Channel.NewBigDBObject {
						Table = table,
						Key = key,
						Properties = mprops
					}
				}
			};
		}

		public class CreateObjectMessage : Channel.CreateObjectsCaller<DatabaseObject> {
			public PlayerEvriVex.BigDB Owner;
			public string Table;
			public List<Channel.ObjectProperty> Properties;

			/// <summary>
			/// Only the first returned object is used, because createObjects always sends exactly
			/// one object. It pairs the server's key and version with the locally sent properties.
			/// </summary>
			public override DatabaseObject Convert(Channel.CreateObjectsOutput output) {
				return new identifier916(Owner, Table, output.Objects[0].Key, output.Objects[0].Version, Properties, false);
			}
		}
		#endregion

		#region LoadMyPlayerObject
		public override void LoadMyPlayerObject(Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback) {
			new LoadMyPlayerObjectMessage {
				Channel = connection,
				Owner = this
			}.CallAsync(successCallback, errorCallback);
		}

		public class LoadMyPlayerObjectMessage : Channel.LoadMyPlayerObjectCaller<DatabaseObject> {
			public PlayerEvriVex.BigDB Owner;

			/// <summary>
			/// The table name is fixed to "PlayerObjects" here, since the request carries no table.
			/// Unlike the other loaders, this passes true as the last constructor argument.
			/// </summary>
			public override DatabaseObject Convert(Channel.LoadMyPlayerObjectOutput output) {
				return new identifier916(Owner, "PlayerObjects", output.PlayerObject.Key, output.PlayerObject.Version, output.PlayerObject.Properties, true);
			}
		}
		#endregion

		#region Load
        public override void Load(string table, string key, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback) {
            // The array callback is adapted to a single-object callback, or left null when the
            // caller gave none. Any result that is not exactly one element is reported as null.
            LoadKeys(table, new string[] { key }, successCallback == null ? null : new Callback<DatabaseObject[]>(objs => {
                successCallback(objs == null || objs.Length != 1 ? null : objs[0]);
            }), errorCallback);
		}
		#endregion

		#region LoadKeys
		public override void LoadKeys(string table, string[] keys, Callback<DatabaseObject[]> successCallback, Callback<PlayerIOError> errorCallback) {
			new LoadKeysMessage(this, table, keys).CallAsync(successCallback, errorCallback);
		}

		public class LoadKeysMessage : Channel.LoadObjects<DatabaseObject[]> {
			public PlayerEvriVex.BigDB Owner;
			public string Table;
			public string[] Keys;

			/// <summary>
			/// An empty key array throws here, synchronously, before any request is made. The whole
			/// key list is sent as a single DatabaseObjectId under one table.
			/// </summary>
			public LoadKeysMessage(BigDB owner, string table, string[] keys) {
				if (keys.Length == 0) {
					throw new PlayerIOError(ErrorCode.GeneralError, "You must specify at least one key to load");
				}

				Channel = owner.connection;
				Owner = owner;
				Table = table;
				Keys = keys;
				ObjectIds = new List<Channel.DatabaseObjectId>(1){ new Channel.DatabaseObjectId { Table = table, Keys = new List<string>(keys) }};
			}
			
			/// <summary>
			/// The result stays aligned with Keys: slot i holds the object whose key equals
			/// Keys[i], or null when the server returned none. If a key is listed twice, Find
			/// returns the same response object for both slots, and each slot gets its own
			/// identifier916.
			/// </summary>
			public override DatabaseObject[] Convert(Channel.LoadObjectsResponse output) {
				var result = new DatabaseObject[Keys.Length];
				for (int i = 0; i != Keys.Length; ++i) {
					var key = Keys[i];
                    var dbo = output.Objects == null ? null : output.Objects.Find(o => o.Key == key);
                    result[i] = dbo != null ? new identifier916(Owner, Table, dbo.Key, dbo.Version, dbo.Properties, false) : null;
				}
				return result;
			}
		}
		#endregion

		#region LoadOrCreate
		/// <summary>
		/// Adapts the array result to its first element. This relies on one object coming back for
		/// the single key sent.
		/// </summary>
		public override void LoadOrCreate(string table, string key, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback) {
            LoadKeysOrCreate(table, new string[] { key }, successCallback == null ? null : new Callback<DatabaseObject[]>(objs => {
                successCallback(objs[0]);
            }), errorCallback);
		}

		public override void LoadKeysOrCreate(string table, string[] keys, Callback<DatabaseObject[]> successCallback, Callback<PlayerIOError> errorCallback) {
			loadKeysOrCreate(table, keys).CallAsync(successCallback, errorCallback);
		}

		/// <summary>
		/// LoadExisting is set to true and no properties are given, so each key is requested with
		/// an empty object. Returned objects come back from Convert in response order.
		/// </summary>
		private LoadKeysOrCreateMessage loadKeysOrCreate(string table, string[] keys) {
			return new LoadKeysOrCreateMessage {
				Owner = this,
				Channel = connection,
				LoadExisting = true,
				Table = table,
				Objects = CollectionUtil.ConvertAll(keys, k => new Channel.NewBigDBObject { Key = k, Table = table })
			};
		}

		private class LoadKeysOrCreateMessage : Channel.CreateObjectsCaller<DatabaseObject[]> {
			public PlayerEvriVex.BigDB Owner;
			public string Table;

			public override DatabaseObject[] Convert(Channel.CreateObjectsOutput output) {
				// A missing object list becomes an empty array rather than null.
				if (output.Objects == null) {
					return new DatabaseObject[0];
				}
				return CollectionUtil.ConvertToArray(output.Objects, o => new identifier916(Owner, Table, o.Key, o.Version, o.Properties, false));
			}
		}
		#endregion

		#region LoadSingle
		/// <summary>
		/// indexValue is converted element by element by convertIndexValue. Limit 1 asks for at
		/// most one match.
		/// </summary>
		public override void LoadSingle(string table, string index, object[] indexValue, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback) {
			new LoadSingleMessage {
				Channel = connection,
				Owner = this,
				Table = table,
				Index = index,
				IndexValue = convertIndexValue(indexValue),
				Limit = 1
			}.CallAsync(successCallback, errorCallback);
		}

		public class LoadSingleMessage : Channel.GetIndexRange<DatabaseObject> {
			public PlayerEvriVex.BigDB Owner;

			/// <summary>
			/// A null object list means no match and yields null. Otherwise only the first object
			/// is wrapped.
			/// </summary>
			public override DatabaseObject Convert(Channel.GetIndexRangeOutput output) {
                if (output.Objects == null) {
					return null;
				} else {
                    return new identifier916(Owner, Table, output.Objects[0].Key, output.Objects[0].Version, output.Objects[0].Properties, false);
				}
			}
		}
		#endregion

		#region LoadRange
		/// <summary>
		/// Both bounds share the same indexPath prefix. For example, indexPath ["eu"] with start 10
		/// and stop 20 queries from ["eu",10] to ["eu",20], and a null bound leaves just ["eu"].
		/// </summary>
		public override void LoadRange(string table, string index, object[] indexPath, object start, object stop, int limit, Callback<DatabaseObject[]> successCallback, Callback<PlayerIOError> errorCallback) {
			new LoadRangeMessage {
				Owner = this, 
				Channel = connection,
				Table = table,
				Index = index,
				StartIndexValue = makeRange(indexPath, start),
				StopIndexValue = makeRange(indexPath, stop),
				Limit = limit
			}.CallAsync(successCallback, errorCallback);
		}

		public class LoadRangeMessage : Channel.LoadIndexRangeCaller<DatabaseObject[]>{
			public PlayerEvriVex.BigDB Owner;

			public override DatabaseObject[] Convert(Channel.LoadIndexRangeOutput output) {
				return CollectionUtil.ConvertToArray(output.Objects, o => new identifier916(Owner, Table, o.Key, o.Version, o.Properties, false));
			}
		}
		#endregion

		#region SaveChanges
		/// <summary>
		/// Public saves always run asynchronously. The blocking path of saveChanges is taken only
		/// when callAsync is false.
		/// </summary>
		protected override void DoSaveChanges(bool useOptimisticLocks, bool fullOverwrite, bool createIfMissing, DatabaseObject[] objects, Callback successCallback, Callback<PlayerIOError> errorCallback) {
			saveChanges(useOptimisticLocks, fullOverwrite, createIfMissing, objects, true, successCallback, errorCallback);
		}

		/// <summary>
		/// Builds one SaveObjectsStep whose Objects and TargetState lists are index-aligned, then
		/// queues it and kicks the queue. With callAsync false, the calling thread blocks until
		/// Done runs and rethrows any error.
		/// </summary>
		void saveChanges(bool useOptimisticLocks, bool fullOverwrite, bool createIfMissing, DatabaseObject[] objects, bool callAsync, Callback successCallback, Callback<PlayerIOError> errorCallback) {
			var step = new SaveObjectsStep {
				Owner = this,
				Objects = new List<DatabaseObject>(objects.Length),
				TargetState = new List<Channel.Changeset>(objects.Length),
				FullOverwrite = fullOverwrite,
				UseOptimisticLocks = useOptimisticLocks,
				CreateIfMissing = createIfMissing,
				SuccessCallback = successCallback,
				ErrorCallback = errorCallback
			};

			// Validation runs before anything is queued. One null object, or one not yet in the
			// database, throws and leaves the whole batch unsaved.
			for (int i = 0; i != objects.Length; ++i) {
				var obj = objects[i];

				if (obj == null || !obj.ExistsInDatabase) {
					throw new PlayerIOError(ErrorCode.GeneralError, "You can only save database objects that exists in the database");
				}

				step.Objects.Add(obj);
				// The snapshot of the object's full property tree is taken now, so edits made
				// after this call are not part of this save. OnlyIfVersion carries the current
				// version only when optimistic locks are requested.
				step.TargetState.Add(new Channel.Changeset {
					Table = obj.Table,
					Key = obj.Key,
					OnlyIfVersion = useOptimisticLocks ? getVersion(obj) : null,
					FullOverwrite = fullOverwrite,
					Changes = getAllProperties(obj)
				});
			}

			// The lock covers only the enqueue. startSaves takes the lock again itself and runs
			// Execute outside it.
			lock (queuedSaves) {
				queuedSaves.AddLast(step);
			}
			startSaves();

			if (!callAsync) {
				step.IsDone.WaitOne();
				if (step.FinalError != null) {
					throw step.FinalError;
				}
			}
		}

		/// <summary>
		/// Walks the queue from the front and starts every step until it reaches one whose objects
		/// are already being saved. That step, and everything after it, waits. Steps that start are
		/// removed and flagged as saving under the lock, so another caller cannot start them twice;
		/// their network calls begin after the lock is released.
		/// </summary>
		private void startSaves() {
			List<SaveObjectsStep> toSave = null;
			lock (queuedSaves) {
				LinkedListNode<SaveObjectsStep> nextNode = null;
				for (var node = queuedSaves.First; node != null; node = nextNode) {
					var step = node.Value;

					// Stopping here, rather than skipping the busy step, keeps later saves from
					// overtaking an earlier queued save of the same objects.
					if (step.IsSaving) {
						break;
					}

					// Merge in all queued saves to the same objects which can be merged
					// Check which objects can be merged into current save
					for (int i = 0; i != step.Objects.Count; ++i) {
						var obj = step.Objects[i];
						// Every later queued step is scanned for each object of the current step.
						var currentNode = node.Next;

						while (currentNode != null) {
							var curStep = currentNode.Value;

							int count = 0;
							// Check if we want to merge this object
							for (int j = 0; j < curStep.Objects.Count; j++) {
								// A later step's entry for the same object instance is adopted
								// only when both steps use the same FullOverwrite and
								// UseOptimisticLocks settings. The latest such entry wins, because
								// later steps are visited last.
								if (curStep.Objects[j] == obj && curStep.FullOverwrite == step.FullOverwrite && curStep.UseOptimisticLocks == step.UseOptimisticLocks) {
									step.TargetState[i] = curStep.TargetState[j];
									count++;
								}
							}

							// The later step is dropped only when every one of its objects matched
							// and it has no callbacks to run. For example, a later callback-free
							// save of just object A merges into an earlier save of A and B.
							if (count > 0 && count == curStep.Objects.Count && curStep.SuccessCallback == null && curStep.ErrorCallback == null) {
								// Merge it in
								var nextNext = currentNode.Next;
								queuedSaves.Remove(currentNode);
								currentNode = nextNext;
							} else {
								currentNode = currentNode.Next;
							}
						}
					}

					// The following node is taken before removing this one, because removal
					// clears node.Next; merged nodes were already removed by this point.
					nextNode = node.Next;
					queuedSaves.Remove(node);
					// Flags are set while still under the lock, so a concurrent startSaves sees
					// these objects as busy.
					step.SetSaving(true);
					if (toSave == null) toSave = new List<SaveObjectsStep>();
					toSave.Add(step);
				}
			}

			if (toSave != null) {
				foreach (var step in toSave) {
					step.Execute();
				}
			}
		}

		/// <summary>
		/// One queued save request: its objects, the target changesets aligned with them, its flags
		/// and callbacks, and the completion state read by the blocking save path.
		/// </summary>
		class SaveObjectsStep {
			public BigDB Owner;
                        public List<DatabaseObject> Objects;
                        public List<Channel.Changeset> TargetState;
			public bool FullOverwrite;
			public bool UseOptimisticLocks;
			public bool CreateIfMissing;
                        public Callback SuccessCallback;
                        public Callback<PlayerIOError> ErrorCallback;
			public PlayerIOError FinalError;
			/// <summary>
			/// Set once by Done and never reset. The synchronous saveChanges path waits on it.
			/// </summary>
			public ManualResetEvent IsDone = new ManualResetEvent(false);

			/// <summary>
			/// True if any object in this step is currently being saved, judged by each object's
			/// core IsSaving flag.
			/// </summary>
			public bool IsSaving {
				get {
					foreach (var obj in Objects) {
						if (getCore(obj).IsSaving) return true;
					}
					return false;
				}
			}

			public void SetSaving(bool value) {
				foreach (var obj in Objects) {
					getCore(obj).IsSaving = value;
				}
			}

			/// <summary>
			/// Order matters here. Flags are cleared and the queue is restarted first, so steps
			/// waiting on these objects can start. Then the error is recorded before IsDone is set,
			/// so a blocked caller reads the right FinalError. Exceptions thrown by callbacks are
			/// swallowed.
			/// </summary>
			public void Done(PlayerIOError error) {
				SetSaving(false);
				Owner.startSaves();
				FinalError = error;
				IsDone.Set();
				if (error == null && SuccessCallback != null) {
					try {
						SuccessCallback();
					} catch { }
				} else if (error != null && ErrorCallback != null) {
					try {
						ErrorCallback(error);
					} catch { }
				}
			}

			/// <summary>
			/// For each object, compares the target properties with the object's last recorded
			/// ServerState. The comparison is skipped for full overwrites and when no list-typed
			/// state is recorded; in those cases the whole target is sent. Objects with no
			/// differences and no full overwrite are left out, and hasChanged records which objects
			/// were included.
			/// </summary>
			public void Execute() {
				var changesToSave = new List<Channel.Changeset>();
				var hasChanged = new bool[TargetState.Count];
				for (int i = 0; i != TargetState.Count; ++i) {
					object oldState = getCore(Objects[i]).ServerState;
					var changes = (oldState is List<Channel.ObjectProperty>) && !TargetState[i].FullOverwrite ?
						BigDB.getChanges((List<Channel.ObjectProperty>)oldState, TargetState[i].Changes)
						: TargetState[i].Changes;
					if (changes.Count > 0 || TargetState[i].FullOverwrite) {
						changesToSave.Add(new Channel.Changeset {
							Changes = changes,
							FullOverwrite = TargetState[i].FullOverwrite,
							Key = TargetState[i].Key,
							OnlyIfVersion = TargetState[i].OnlyIfVersion,
							Table = TargetState[i].Table
						});
						hasChanged[i] = true;
					}
				}

				if (changesToSave.Count > 0) {
					// newVersions is consumed in the order the changesets were sent. Hence the
					// separate index that advances only for objects whose hasChanged flag is set.
					Owner.connection.SaveObjectChanges(Channel.LockType.LockAll, changesToSave, CreateIfMissing, newVersions => {
						int index = 0;
						for (int i = 0; i != Objects.Count; ++i) {
							if (hasChanged[i]) {
								var obj = Objects[i];
								BigDB.setVersion(obj, newVersions[index++]);
								// On success, the full target properties become the new baseline
								// for the next diff, not just the changes that were sent.
								getCore(obj).ServerState = TargetState[i].Changes;
							}
						}
						Done(null);
					}, error => Done(error));
				} else {
					// With nothing to send, Done still runs on a pool thread, so callbacks are
					// never invoked synchronously from within the save call.
					PlayerIOThreadPool.QueueUserWorkItem(_ => Done(null), null);
				}
			}
		}
		#endregion

		#region DeleteKeys
		/// <summary>
		/// All keys are sent in a single request against one table.
		/// </summary>
		public override void DeleteKeys(string table, string[] keys, Callback successCallback, Callback<PlayerIOError> errorCallback) {
			new Channel.TruncateData { 
				Channel = connection,
				ObjectIds = new List<Channel.DatabaseObjectId>(1){ new Channel.DatabaseObjectId { Table = table, Keys = new List<string>(keys) }}
			}.CallAsync(successCallback, errorCallback);
		}
		#endregion

		#region DeleteRange
		/// <summary>
		/// Start and stop values are built the same way as in LoadRange, sharing the indexPath
		/// prefix.
		/// </summary>
		public override void DeleteRange(string table, string index, object[] indexPath, object start, object stop, Callback successCallback, Callback<PlayerIOError> errorCallback) {
			new Channel.DeleteIndexRangeCaller {
				Channel = connection, Table = table, Index = index,
				StartIndexValue = makeRange(indexPath, start),
				StopIndexValue = makeRange(indexPath, stop)
			}.CallAsync(successCallback, errorCallback);
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Concatenates indexPath with tail, omitting a null tail. For example, [1,"x"] with tail 3
		/// gives [1,"x",3], and a null indexPath with a null tail gives an empty list.
		/// </summary>
		private List<Channel.ValueObject> makeRange(object[] indexPath, object tail) {
            var values = new object[(indexPath == null ? 0 : indexPath.Length) + (tail == null ? 0 : 1)];
            if (indexPath != null) {
                Array.Copy(indexPath, values, indexPath.Length);
            }
            if (tail != null) {
                values[values.Length - 1] = tail;
            }
			return convertIndexValue(values);
		}

		/// <summary>
		/// Maps each value by its exact runtime type to a typed ValueObject. A short or a decimal
		/// is therefore rejected with the InternalError, and a null element fails at GetType.
		/// DateTime becomes milliseconds since 1970-01-01; for example, 1970-01-01 00:00:02 gives
		/// 2000.
		/// </summary>
		private List<Channel.ValueObject> convertIndexValue(params object[] values) {
			return CollectionUtil.ConvertAll(values, value => {
				Type t = value.GetType();
				if (t == typeof(string)) return new Channel.ValueObject { ValueType = Channel.ValueType.String, StringValue = (string)value };
				else if (t == typeof(int)) return new Channel.ValueObject { ValueType = Channel.ValueType.Int, IntValue = (int)value };
				else if (t == typeof(uint)) return new Channel.ValueObject { ValueType = Channel.ValueType.UInt, UIntValue = (uint)value };
				else if (t == typeof(long)) return new Channel.ValueObject { ValueType = Channel.ValueType.Long, LongValue = (long)value };
				else if (t == typeof(float)) return new Channel.ValueObject { ValueType = Channel.ValueType.Float, FloatValue = (float)value };
				else if (t == typeof(bool)) return new Channel.ValueObject { ValueType = Channel.ValueType.Bool, BoolValue = (bool)value };
				else if (t == typeof(double)) return new Channel.ValueObject { ValueType = Channel.ValueType.Double, DoubleValue = (double)value };
				else if (t == typeof(DateTime)) return new Channel.ValueObject { ValueType = Channel.ValueType.DateTime, DateTimeValue = (long)((DateTime)value - new DateTime(1970, 1, 1)).TotalMilliseconds };
				else throw new PlayerIOError(ErrorCode.InternalError, "You cannot use the type " + t.Name + " in an index value");
			});
		}

		private static string getVersion(DatabaseObject obj) {
			return IDatabaseObject<string>.GetVersion(obj);
		}

		private static void setVersion(DatabaseObject obj, string newVersion) {
			IDatabaseObject<string>.SetVersion(obj, newVersion);
		}

		/// <summary>
		/// String-keyed core for objects. The overload below gives the int-keyed core for arrays,
		/// matching the ObjectProperty and ArrayProperty variants of getAllProperties.
		/// </summary>
		private static IDatabaseObject<string> getCore(DatabaseObject obj) {
			return IDatabaseObject<string>.GetCore(obj);
		}

		private static IDatabaseObject<int> getCore(DatabaseArray arr) {
			return IDatabaseObject<int>.GetCore(arr);
		}

		internal static List<Channel.ObjectProperty> GetProperties(BuyItemInfo item) { return getAllProperties(IDatabaseObject<string>.GetCore(item)); }

		/// <summary>
		/// Diffs two named property lists. Every target property that is new, changed type, or has
		/// a different value is emitted. Then every current property with no same-named target
		/// property is emitted with a null Value. For example, current {a:1, b:"x"} and target
		/// {a:2, c:true} give [a:2, c:true, b:null].
		/// </summary>
		private static List<Channel.ObjectProperty> getChanges(List<Channel.ObjectProperty> current, List<Channel.ObjectProperty> target) {
			var changesPublic = new List<Channel.ObjectProperty>();
			foreach (var prop in target) {
				Channel.ValueObject curProp = null;
				if (current != null) {
					foreach (var cur2 in current) {
                        if (cur2.Name == prop.Name) {
							curProp = cur2.Value;
							break;
						}
					}
				}
				// A missing or type-changed property is sent whole, with no nested diff.
				if (curProp == null || curProp.ValueType != prop.Value.ValueType) {
					changesPublic.Add(prop);
					continue;
				}

				switch (prop.Value.ValueType) {
					// Nested objects are diffed recursively, and the property is emitted even when
					// the inner diff is empty.
					case Channel.ValueType.Obj: {
						var innerChanges = curProp != null && curProp.ValueType == Channel.ValueType.Obj ? getChanges(curProp.ObjectProperties, prop.Value.ObjectProperties) : prop.Value.ObjectProperties;
						changesPublic.Add(new Channel.ObjectProperty {
							Name = prop.Name,
							Value = new Channel.ValueObject {
								ValueType = Channel.ValueType.Obj,
								ObjectProperties = innerChanges
							}
						});
						break;
					}
					case Channel.ValueType.Array: {
						var innerChanges = curProp != null && curProp.ValueType == Channel.ValueType.Array ? getChanges(curProp.ArrayProperties, prop.Value.ArrayProperties) : prop.Value.ArrayProperties;
						changesPublic.Add(new Channel.ObjectProperty {
							Name = prop.Name,
							Value = new Channel.ValueObject {
								ValueType = Channel.ValueType.Array,
								ArrayProperties = innerChanges
							}
						});
						break;
					}
					case Channel.ValueType.String: if (curProp.StringValue != prop.Value.StringValue) { changesPublic.Add(prop); } break;
					case Channel.ValueType.Int: if (curProp.IntValue != prop.Value.IntValue) { changesPublic.Add(prop); } break;
					case Channel.ValueType.UInt: if (curProp.UIntValue != prop.Value.UIntValue) { changesPublic.Add(prop); } break;
					case Channel.ValueType.Long: if (curProp.LongValue != prop.Value.LongValue) { changesPublic.Add(prop); } break;
					case Channel.ValueType.Bool: if (curProp.BoolValue != prop.Value.BoolValue) { changesPublic.Add(prop); } break;
					case Channel.ValueType.Float: if (curProp.FloatValue != prop.Value.FloatValue) { changesPublic.Add(prop); } break;
					case Channel.ValueType.Double: if (curProp.DoubleValue != prop.Value.DoubleValue) { changesPublic.Add(prop); } break;
					case Channel.ValueType.ByteArray: if (!equal(curProp.ByteArrayValue, prop.Value.ByteArrayValue)) { changesPublic.Add(prop); } break;
					case Channel.ValueType.DateTime: if (curProp.DateTimeValue != prop.Value.DateTimeValue) { changesPublic.Add(prop); } break;
				}
			}

			if (current != null) {
				foreach (var prop in current) {
					bool found = false;
					foreach (var setprop in target) {
						if (setprop.Name == prop.Name) {
							found = true;
							break;
						}
					}
					if (!found) {
						changesPublic.Add(new Channel.ObjectProperty { Name = prop.Name, Value = null });
					}
				}
			}

			return changesPublic;
		}

		/// <summary>
		/// Same algorithm as the ObjectProperty overload, but array entries are matched by Index
		/// instead of Name.
		/// </summary>
		private static List<Channel.ArrayProperty> getChanges(List<Channel.ArrayProperty> current, List<Channel.ArrayProperty> target) {
			var changesPublic = new List<Channel.ArrayProperty>();
			foreach (var prop in target) {
				Channel.ValueObject curProp = null;
				if (current != null) {
					foreach (var cur2 in current) {
						if (cur2.Index == prop.Index) {
							curProp = cur2.Value;
							break;
						}
					}
				}
                if (curProp == null || curProp.ValueType != prop.Value.ValueType) {
					changesPublic.Add(prop);
					continue;
				}

				switch (prop.Value.ValueType) {
					// Nested objects inside arrays go back through the ObjectProperty overload.
					// Nested arrays recurse into this overload.
					case Channel.ValueType.Obj: {
						var innerChanges = curProp != null && curProp.ValueType == Channel.ValueType.Obj ? getChanges(curProp.ObjectProperties, prop.Value.ObjectProperties) : prop.Value.ObjectProperties;
						changesPublic.Add(new Channel.ArrayProperty {
							Index = prop.Index,
							Value = new Channel.ValueObject {
								ValueType = Channel.ValueType.Obj,
								ObjectProperties = innerChanges
							}
						});
						break;
					}
					case Channel.ValueType.Array: {
						var innerChanges = curProp != null && curProp.ValueType == Channel.ValueType.Array ? getChanges(curProp.ArrayProperties, prop.Value.ArrayProperties) : prop.Value.ArrayProperties;
						changesPublic.Add(new Channel.ArrayProperty {
							Index = prop.Index,
							Value = new Channel.ValueObject {
								ValueType = Channel.ValueType.Array,
								ArrayProperties = innerChanges
							}
						});
						break;
					}
                    case Channel.ValueType.String: if (curProp.StringValue != prop.Value.StringValue) { changesPublic.Add(prop); } break;
                    case Channel.ValueType.Int: if (curProp.IntValue != prop.Value.IntValue) { changesPublic.Add(prop); } break;
                    case Channel.ValueType.UInt: if (curProp.UIntValue != prop.Value.UIntValue) { changesPublic.Add(prop); } break;
                    case Channel.ValueType.Long: if (curProp.LongValue != prop.Value.LongValue) { changesPublic.Add(prop); } break;
                    case Channel.ValueType.Bool: if (curProp.BoolValue != prop.Value.BoolValue) { changesPublic.Add(prop); } break;
                    case Channel.ValueType.Float: if (curProp.FloatValue != prop.Value.FloatValue) { changesPublic.Add(prop); } break;
                    case Channel.ValueType.Double: if (curProp.DoubleValue != prop.Value.DoubleValue) { changesPublic.Add(prop); } break;
                    case Channel.ValueType.ByteArray: if (!equal(curProp.ByteArrayValue, prop.Value.ByteArrayValue)) { changesPublic.Add(prop); } break;
					case Channel.ValueType.DateTime: if (curProp.DateTimeValue != prop.Value.DateTimeValue) { changesPublic.Add(prop); } break;
				}
			}

			if (current != null) {
				foreach (var prop in current) {
					bool found = false;
					foreach (var setprop in target) {
						if (setprop.Index == prop.Index) {
							found = true;
							break;
						}
					}
					if (!found) {
						// An index present in the current array but absent from the target is
						// emitted with a null Value.
						changesPublic.Add(new Channel.ArrayProperty { Index = prop.Index, Value = null });
					}
				}
			}

			return changesPublic;
		}

		/// <summary>
		/// Byte-wise equality in which two nulls are equal and a single null is unequal.
		/// </summary>
		private static bool equal(byte[] a, byte[] b) {
			if (a == null && b == null) return true;
			else if (a == null && b != null || b == null && a != null) return false;
			else if (a.Length != b.Length) return false;
			else {
				for (int i = 0; i != a.Length; ++i) if (a[i] != b[i]) return false;
				return true;
			}
		}
        
        private static List<Channel.ObjectProperty> getAllProperties(DatabaseObject obj) {
            return getAllProperties(IDatabaseObject<string>.GetCore(obj));
        }

		/// <summary>
		/// Converts every entry of an object core into the Channel's wire form, recursing into
		/// nested objects and arrays so the whole tree is captured. Scalars go through getValue.
		/// </summary>
		private static List<Channel.ObjectProperty> getAllProperties(IDatabaseObject<string> core) {
			var list = new List<Channel.ObjectProperty>();

			foreach (var pair in core.Values) {
				switch (pair.Value.Type) {
					case DbValueType.Obj:
                        list.Add(new Channel.ObjectProperty {
                            Name = pair.Key,
							Value = new Channel.ValueObject {
								ValueType = Channel.ValueType.Obj,
								ObjectProperties = getAllProperties(getCore(pair.Value.GetObject()))
							}
						});
						break;
					case DbValueType.Array:
                        list.Add(new Channel.ObjectProperty {
							Name = pair.Key,
							Value = new Channel.ValueObject{
								ValueType = Channel.ValueType.Array,
								ArrayProperties = getAllProperties(getCore(pair.Value.GetArray()))
							}
						});
						break;
					default:
                        list.Add(new Channel.ObjectProperty { Name = pair.Key, Value = getValue(pair.Value) });
						break;
				}
			}

			return list;
		}

		/// <summary>
		/// Array counterpart that keeps each element's integer index as the ArrayProperty Index.
		/// </summary>
		private static List<Channel.ArrayProperty> getAllProperties(IDatabaseObject<int> core) {
			var list = new List<Channel.ArrayProperty>();

			foreach (var pair in core.Values) {
				switch (pair.Value.Type) {
					case DbValueType.Obj:
						list.Add(new Channel.ArrayProperty {
							Index = pair.Key,
							Value = new Channel.ValueObject {
								ValueType = Channel.ValueType.Obj,
								ObjectProperties = getAllProperties(getCore(pair.Value.GetObject()))
							}
						});
						break;
					case DbValueType.Array:
						list.Add(new Channel.ArrayProperty {
							Index = pair.Key,
							Value = new Channel.ValueObject {
								ValueType = Channel.ValueType.Array,
								ArrayProperties = getAllProperties(getCore(pair.Value.GetArray()))
							}
						});
						break;
					default:
						list.Add(new Channel.ArrayProperty { Index = pair.Key, Value = getValue(pair.Value) });
						break;
				}
			}

			return list;
		}

        /// <summary>
        /// Scalar-to-wire conversion. Its Obj and Array branches also recurse through getValue, so
        /// a full subtree can be converted from a single DbValue. Any other DbValueType throws.
        /// </summary>
        private static Channel.ValueObject getValue(DbValue value) {
			switch (value.Type) {
				case DbValueType.String: return new Channel.ValueObject { ValueType = Channel.ValueType.String, StringValue = value.GetString() };
				case DbValueType.Int: return new Channel.ValueObject { ValueType = Channel.ValueType.Int, IntValue = value.GetInt() };
				case DbValueType.UInt: return new Channel.ValueObject { ValueType = Channel.ValueType.UInt, UIntValue = value.GetUInt() };
				case DbValueType.Long: return new Channel.ValueObject { ValueType = Channel.ValueType.Long, LongValue = value.GetLong() };
				case DbValueType.Bool: return new Channel.ValueObject { ValueType = Channel.ValueType.Bool, BoolValue = value.GetBool() };
				case DbValueType.Float: return new Channel.ValueObject { ValueType = Channel.ValueType.Float, FloatValue = value.GetFloat() };
				case DbValueType.Double: return new Channel.ValueObject { ValueType = Channel.ValueType.Double, DoubleValue = value.GetDouble() };
				case DbValueType.ByteArray: 
					var bytes = value.GetBytes(); // Copy the array as we don't hand over our internal one to external code
					var byteArray = new byte[bytes.Length];
					Array.Copy(bytes, byteArray, bytes.Length);
                    return new Channel.ValueObject { ValueType = Channel.ValueType.ByteArray, ByteArrayValue = byteArray };
                // Milliseconds since 1970-01-01, truncated toward zero by the cast to long.
                case DbValueType.DateTime: return new Channel.ValueObject { ValueType = Channel.ValueType.DateTime, DateTimeValue = (long)(value.GetDateTime() - new DateTime(1970, 1, 1)).TotalMilliseconds };
				case DbValueType.Obj: 
					var oProps = getCore(value.GetObject()).Values;
					var oList = new List<Channel.ObjectProperty>(oProps.Count);
					foreach (var pair in oProps) {
						oList.Add(new Channel.ObjectProperty { Name = pair.Key, Value = getValue(pair.Value) });
					}
                    return new Channel.ValueObject { ValueType = Channel.ValueType.Obj, ObjectProperties = oList };
				case DbValueType.Array:
					var aProps = getCore(value.GetArray()).Values;
					var aList = new List<Channel.ArrayProperty>(aProps.Count);
					foreach (var pair in aProps) {
                        aList.Add(new Channel.ArrayProperty { Index = pair.Key, Value = getValue(pair.Value) });
					}
                    return new Channel.ValueObject { ValueType = Channel.ValueType.Array, ArrayProperties = aList };
				default:
					throw new Exception("Unexpected DbValueType:" + value.Type);
			}
		}
		#endregion
	}
}
