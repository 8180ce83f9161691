/*
 * Keeps per-key stacks of reusable objects, one set indexed by int and one by string, and counts
 * creations, reuses and recycles. Use pops from the stack for its key, creating the stack on first
 * touch, and calls the supplied factory when the stack holds no live item. Recycle pushes an item
 * back and needs its stack to exist already, so a key must have gone through Use or Preallocate
 * first. Each counter is read and reset to zero by its own getter.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.DataStructures;

[Serializable]
public struct ObjectPoolDebugStructure<KeyType>
{
    public KeyType key;
    public int count;

    public ObjectPoolDebugStructure(KeyType _key, int _count)
    {
        key = _key;
        count = _count;
    }
}

public class ObjectPool<T> : IObjectPool<T> where T : class, new()
{
    public ObjectPool()
    {
        _keyToObjectsPool.Clear();
        namedToObjectsPool.Clear();
    }

    public virtual void Recycle(T item, int key)
    {
        InternalRecycle(item, key);
    }

    public virtual void Recycle(T item, string name)
    {
        InternalRecycle(item, name);
    }

    public void Preallocate(string name, int size, Func<T> func)
    {
        // Each factory result is pushed straight onto the stack, so a size of 3 leaves three extra
        // items ready; these do not add to the created count.
        for (int i = size - 1; i >= 0; --i)
        {
            Create(name, func);
        }
    }

    public void Preallocate(int key, int size, Func<T> func)
    {
        for (int i = size - 1; i >= 0; --i)
        {
            Create(key, func);
        }
    }

    public T Use(string name, Func<T> func)
    {
        var pool = GetPoolForName(name);

        return GetItemFromPool(pool, func);
    }

    public T Use(int key, Func<T> func)
    {
        var pool = GetPoolForKey(key);

        return GetItemFromPool(pool, func);
    }

    public int GetNumberOfObjectsCreatedSinceLastTime()
    {
        // Reading resets the tally, so each call reports only what happened since the previous
        // call.
        var created = _created;

        _created = 0;

        return created;
    }

    public int GetNumberOfObjectsReusedSinceLastTime()
    {
        var reused = _reused;

        _reused = 0;

        return reused;
    }

    public int GetNumberOfObjectsRecycledSinceLastTime()
    {
        var recycled = _recycled;
        _recycled = 0;

        return recycled;
    }

    #region Private and Protected

    protected void InternalRecycle(T item, int key)
    {
        // The Dictionary indexer throws KeyNotFoundException if no stack exists for this key yet.
        _keyToObjectsPool[key].Push(item);
        _recycled++;
    }

    protected void InternalRecycle(T item, string name)
    {
        namedToObjectsPool[name].Push(item);
        _recycled++;
    }

    protected T Create(string name, Func<T> func)
    {
        var pool   = GetPoolForName(name);
        var result = func();
        pool.Push(result);

        return result;
    }

    protected T Create(int key, Func<T> func)
    {
        var pool   = GetPoolForKey(key);
        var result = func();
        pool.Push(result);

        return result;
    }

    Stack<T> GetPoolForKey(int key)
    {
        Stack<T> pool;
        if (_keyToObjectsPool.TryGetValue(key, out pool) == false)
            _keyToObjectsPool[key] = pool = new Stack<T>();
        return pool;
    }

    Stack<T> GetPoolForName(string name)
    {
        Stack<T> pool;
        if (namedToObjectsPool.TryGetValue(name, out pool) == false)
        {
            pool = new Stack<T>();
            namedToObjectsPool[name] = pool;
        }
        return pool;
    }

    T GetItemFromPool(Stack<T> pool, Func<T> func)
    {
        T result = default(T);

        // Items that test as null are popped and dropped until a live one turns up or the stack
        // runs empty.
        while (IsNull(result) == true && pool.Count > 0)
            result = pool.Pop();

        if (IsNull(result) == true)
        {
            result = func();
            _created++;
        }
        else
            _reused++;

        return result;
    }

    static bool IsNull(object item)
    {
        // Also counts as null an object whose Equals(null) returns true.
        return item == null || item.Equals(null);
    }

    int     _reused;
    int     _created;
    int     _recycled;

    readonly Dictionary<int, Stack<T>>    _keyToObjectsPool = new Dictionary<int, Stack<T>>();
    readonly Dictionary<string, Stack<T>> namedToObjectsPool = new Dictionary<string, Stack<T>>();

    #endregion

}
