using System.Collections.Generic;

/// <summary>
/// A keyed cache holding at most its capacity of entries: adding beyond it drops the entry used
/// least recently, and a lookup counts as a use. Adding a key already held replaces its entry (a
/// slot's thumbnail is saved again under its key on each change).
/// </summary>
internal sealed class LruCache<TKey, TValue>
{
    public LruCache(int capacity)
    {
        _capacity = capacity;
    }

    public void Add(TKey key, TValue value)
    {
        LinkedListNode<KeyValuePair<TKey, TValue>> held;
        if (_entries.TryGetValue(key, out held))
        {
            _entries.Remove(key);
            _usage.Remove(held);
        }
        else if (_entries.Count >= _capacity)
        {
            _entries.Remove(_usage.First.Value.Key);
            _usage.RemoveFirst();
        }

        _entries.Add(key, _usage.AddLast(new KeyValuePair<TKey, TValue>(key, value)));
    }

    public bool TryGetValue(TKey key, out TValue value)
    {
        LinkedListNode<KeyValuePair<TKey, TValue>> node;
        if (!_entries.TryGetValue(key, out node))
        {
            value = default(TValue);
            return false;
        }

        _usage.Remove(node);
        _usage.AddLast(node);
        value = node.Value.Value;
        return true;
    }

    readonly int _capacity;
    readonly Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>> _entries = new Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>>();
    readonly LinkedList<KeyValuePair<TKey, TValue>> _usage = new LinkedList<KeyValuePair<TKey, TValue>>();
}
