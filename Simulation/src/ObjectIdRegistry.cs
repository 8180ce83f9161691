using System.Collections.Generic;

/// <summary>
/// Keeps track of a bunch of keys, and allows you to get an index for them.
/// </summary>
internal sealed class ObjectIdRegistry {

    /// <summary>
    /// Next index to hand out
    /// </summary>
    private int CurrentIndex = 0;

    /// <summary>
    /// Holds Unique Dictionary of keys
    /// </summary>
    private Dictionary<object, int> hashDictionary = new Dictionary<object, int>();

    /// <summary>
    /// Holds a constant list of indexes
    /// </summary>
    private List<int> indexList = new List<int>();

    /// <summary>
    /// Constructor
    /// </summary>
    public ObjectIdRegistry() {
    }

    /// <summary>
    /// Adds new key/index pair to the Dictionary as long as the key does not already exist.
    /// </summary>
    /// <param name="key">key to register</param>
    public void Register<T>(T key) {

        // Check for preexisting key
        if (hashDictionary.ContainsKey(key)) {
            // A duplicate is logged and ignored, so its first id stays and no id is used up.
            RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700066809), string.Empty, null, null);
        } else {
            // Ids are handed out densely from 0 in registration order; the first key gets 0, the
            // third gets 2.
            hashDictionary.Add(key, CurrentIndex);
            indexList.Add(CurrentIndex);
            CurrentIndex++;
        }
    }

    /// <summary>
    /// Returns the index for a particular key
    /// </summary>
    /// <param name="key">key to look for</param>
    /// <returns>Associated index, or -1 if the key is not registered</returns>
    public int GetId<T>(T key) {
        if (hashDictionary.ContainsKey(key)) {
            // Looks the key up twice; the -1 return means callers must treat negatives as
            // unregistered.
            return hashDictionary[key];
        }

        return -1;
    }

    /// <summary>
    /// returns all indexes
    /// </summary>
    /// <returns>A read only collection of all the indexes in this instance</returns>
    public System.Collections.ObjectModel.ReadOnlyCollection<int> GetIds() {
        // The view stays live over the internal list, so later registrations show up in it.
        return indexList.AsReadOnly();
    }

    /// <summary>
    /// Returns a key by index
    /// </summary>
    /// <param name="inIndex">the requested index</param>
    /// <returns>the key we are looking for</returns>
    public T GetObject<T>(int inIndex) {
        // Linear scan over every key, so cost grows with the registry size; an unknown id yields
        // default(T).
        foreach (KeyValuePair<object, int> kvp in hashDictionary) {
            if (kvp.Value == inIndex) {
                // The cast throws if the stored key is not a T.
                return (T)kvp.Key;
            }
        }

        return default(T);
    }
}
