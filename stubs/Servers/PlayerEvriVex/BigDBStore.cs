// Stand-in back-end of PlayerEvriVex: the database (BigDB) it keeps in memory. An object is its table, key,
// version and its properties as the client sends them (name and value messages); a save applies the client's
// property changes: a property without a value is removed, an object or array value is merged property by
// property into an object or array value already there, any other value replaces the old one.
using System;
using System.Collections.Generic;

public static class BigDBStore
{
    const int TypeArray = 9, TypeObject = 10;

    class StoredObject
    {
        public string Key;
        public int Version;
        public List<KeyValuePair<string, byte[]>> Properties = new List<KeyValuePair<string, byte[]>>();
    }

    static readonly Dictionary<string, Dictionary<string, StoredObject>> tables = new Dictionary<string, Dictionary<string, StoredObject>>();

    public class DatabaseError : Exception
    {
        public DatabaseError(string message) : base(message) { }
    }

    static Dictionary<string, StoredObject> Table(string name)
    {
        Dictionary<string, StoredObject> table;
        if (!tables.TryGetValue(name ?? "", out table)) tables[name ?? ""] = table = new Dictionary<string, StoredObject>();
        return table;
    }

    static ProtoBuilder Describe(StoredObject stored)
    {
        ProtoBuilder message = new ProtoBuilder().String(1, stored.Key).String(2, stored.Version.ToString());
        foreach (KeyValuePair<string, byte[]> property in stored.Properties) message.Message(3, new ProtoBuilder().String(1, property.Key).Bytes(2, property.Value));
        return message;
    }

    /// <summary>
    /// Call 82: creates the objects (Table, Key, Properties) that don't exist; with LoadExisting the existing
    /// ones are handed back as they are, else an existing key is an error.
    /// </summary>
    public static byte[] CreateObjects(ProtoFields args)
    {
        bool loadExisting = args.Bool(2);
        ProtoBuilder output = new ProtoBuilder();
        foreach (ProtoFields create in args.Messages(1))
        {
            Dictionary<string, StoredObject> table = Table(create.String(1));
            string key = create.String(2) ?? Guid.NewGuid().ToString("N");
            StoredObject stored;
            if (table.TryGetValue(key, out stored))
            {
                if (!loadExisting) throw new DatabaseError("The object " + key + " already exists in " + create.String(1));
            }
            else
            {
                stored = new StoredObject { Key = key, Version = 1 };
                Merge(stored.Properties, create.Messages(3), 1);
                table[key] = stored;
            }
            output.Message(1, Describe(stored));
        }
        return output.ToArray();
    }

    /// <summary>
    /// Call 85: the objects stored under the keys of each table; missing keys are left out.
    /// </summary>
    public static byte[] LoadObjects(ProtoFields args)
    {
        ProtoBuilder output = new ProtoBuilder();
        foreach (ProtoFields ids in args.Messages(1))
        {
            Dictionary<string, StoredObject> table = Table(ids.String(1));
            foreach (string key in ids.Strings(2))
            {
                StoredObject stored;
                if (table.TryGetValue(key, out stored)) output.Message(1, Describe(stored));
            }
        }
        return output.ToArray();
    }

    /// <summary>
    /// Call 88: applies each change set (Table, Key, OnlyIfVersion, Changes, FullOverwrite) and hands back the
    /// new versions in order. A stale OnlyIfVersion or a missing object (unless CreateIfMissing) is an error.
    /// </summary>
    public static byte[] SaveObjectChanges(ProtoFields args)
    {
        bool createIfMissing = args.Bool(3);
        ProtoBuilder output = new ProtoBuilder();
        foreach (ProtoFields changes in args.Messages(2))
        {
            Dictionary<string, StoredObject> table = Table(changes.String(1));
            string key = changes.String(2);
            StoredObject stored;
            if (!table.TryGetValue(key ?? "", out stored))
            {
                if (!createIfMissing) throw new DatabaseError("No object " + key + " in " + changes.String(1));
                table[key] = stored = new StoredObject { Key = key };
            }
            string onlyIfVersion = changes.String(3);
            if (onlyIfVersion != null && onlyIfVersion != stored.Version.ToString()) throw new DatabaseError("The object " + key + " was changed since version " + onlyIfVersion);
            if (changes.Bool(5)) stored.Properties.Clear();
            Merge(stored.Properties, changes.Messages(4), 1);
            stored.Version++;
            output.String(1, stored.Version.ToString());
        }
        return output.ToArray();
    }

    /// <summary>
    /// Call 91: removes the objects under the keys of each table.
    /// </summary>
    public static byte[] DeleteObjects(ProtoFields args)
    {
        foreach (ProtoFields ids in args.Messages(1))
        {
            Dictionary<string, StoredObject> table = Table(ids.String(1));
            foreach (string key in ids.Strings(2)) table.Remove(key);
        }
        return new byte[0];
    }

    /// <summary>
    /// Call 103: the user's object in the table "PlayerObjects", made empty on first use.
    /// </summary>
    public static byte[] LoadMyPlayerObject(string userId)
    {
        Dictionary<string, StoredObject> table = Table("PlayerObjects");
        StoredObject stored;
        if (!table.TryGetValue(userId, out stored)) table[userId] = stored = new StoredObject { Key = userId, Version = 1 };
        return new ProtoBuilder().Message(1, Describe(stored)).ToArray();
    }

    /// <summary>
    /// Applies property changes to a property list. Object properties are keyed by name (field 1), array
    /// properties by index (field 1); the value is field 2.
    /// </summary>
    static void Merge(List<KeyValuePair<string, byte[]>> properties, List<ProtoFields> changes, int keyField)
    {
        foreach (ProtoFields change in changes)
        {
            string key = keyField == 1 && change.String(1) != null ? change.String(1) : change.Int(1).ToString();
            int index = properties.FindIndex(p => p.Key == key);
            ProtoFields value = change.Messages(2).Count > 0 ? change.Messages(2)[0] : null;
            if (value == null)
            {
                if (index >= 0) properties.RemoveAt(index);
                continue;
            }
            byte[] merged = change.Bytes(2);
            int type = value.Int(1);
            if (index >= 0 && (type == TypeObject || type == TypeArray) && new ProtoFields(properties[index].Value).Int(1) == type)
            {
                int listField = type == TypeObject ? 12 : 11;
                List<KeyValuePair<string, byte[]>> inner = new List<KeyValuePair<string, byte[]>>();
                foreach (ProtoFields old in new ProtoFields(properties[index].Value).Messages(listField))
                {
                    inner.Add(new KeyValuePair<string, byte[]>(type == TypeObject ? old.String(1) : old.Int(1).ToString(), old.Bytes(2)));
                }
                Merge(inner, value.Messages(listField), type == TypeObject ? 1 : 0);
                ProtoBuilder rebuilt = new ProtoBuilder().Int(1, type);
                foreach (KeyValuePair<string, byte[]> entry in inner)
                {
                    ProtoBuilder item = type == TypeObject ? new ProtoBuilder().String(1, entry.Key) : new ProtoBuilder().Int(1, int.Parse(entry.Key));
                    rebuilt.Message(listField, item.Bytes(2, entry.Value));
                }
                merged = rebuilt.ToArray();
            }
            if (index >= 0) properties[index] = new KeyValuePair<string, byte[]>(key, merged);
            else properties.Add(new KeyValuePair<string, byte[]>(key, merged));
        }
    }
}
