/*
 * Holds four game-side pieces that do not call one another. An event source forwards pair and
 * ghost cube changes to registered listeners. A command writes groups of shots and their stat
 * values into a compact byte layout and rebuilds them from it, so its writer and Deserialize must
 * keep the same field order and widths. A generic last-in-first-out stack shares its items, size
 * and version fields with its enumerator, which uses version to detect changes made during
 * iteration; a small holder carries a machine and a weapon order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using Mothership;
using UnityEngine;

/// <summary>
/// Keeps two multicast listener lists. Adding and removing lock the instance, while raising reads
/// the current delegate without the lock and calls it.
/// </summary>
internal sealed class AvatarEventSource
{
    public GameObject Owner;

    /// <summary>
    /// Starts as a no-op so RaisePairChanged can invoke it without a null check; this first entry
    /// is never exposed, so Remove cannot take it out.
    /// </summary>
    private Action<GameObject, GameObject> pairChanged = delegate (GameObject a, GameObject b)
    {
    };

    private Action<GhostCube> ghostChanged = delegate (GhostCube a)
    {
    };

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddPairListener(Action<GameObject, GameObject> a)
    {
        // Delegate.Combine returns a new delegate, so the field must be reassigned; combining with
        // a null listener leaves the list unchanged.
        pairChanged = (Action<GameObject, GameObject>)Delegate.Combine(pairChanged, a);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemovePairListener(Action<GameObject, GameObject> a)
    {
        // Removes only the last matching registration; removing a listener that was never added
        // leaves the list as it is.
        pairChanged = (Action<GameObject, GameObject>)Delegate.Remove(pairChanged, a);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddGhostListener(Action<GhostCube> a)
    {
        ghostChanged = (Action<GhostCube>)Delegate.Combine(ghostChanged, a);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveGhostListener(Action<GhostCube> a)
    {
        ghostChanged = (Action<GhostCube>)Delegate.Remove(ghostChanged, a);
    }

    /// <summary>
    /// Listeners receive the passed object first and Owner second; Owner is whatever was last
    /// assigned and may be null.
    /// </summary>
    public void RaisePairChanged(GameObject a)
    {
        pairChanged(a, Owner);
    }

    public void RaiseGhostChanged(GhostCube a)
    {
        ghostChanged(a);
    }
}

/// <summary>
/// The list constructor fills groups directly, while the byte constructor hands the bytes to the
/// base class.
/// </summary>
internal sealed class CommandInput : BinaryPayload2
{
    private List<ShotGroup> groups;

    public CommandInput(List<ShotGroup> a)
    {
        SetGroups(a);
    }

    public CommandInput(byte[] a)
        : base(a)
    {
    }

    /// <summary>
    /// Returns the stored list itself, so callers that add to it change what will be written.
    /// </summary>
    public List<ShotGroup> Groups()
    {
        return groups;
    }

    private void SetGroups(List<ShotGroup> a)
    {
        groups = a;
    }

    /// <summary>
    /// Byte layout is one byte for the group count, then per group one byte id and one byte shot
    /// count, then per shot one byte stat id and the value. Convert.ToByte throws OverflowException
    /// for any count, id or stat above 255. Example: one group with two shots gives 1 + 1 + 1 + 2 ×
    /// (1 + 4) = 13 bytes when each value takes the four bytes Deserialize reads.
    /// </summary>
    public override byte[] Serialize()
    {
        byte[] result;
        using (MemoryStream ms = new MemoryStream())
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(ms))
            {
                binaryWriter.Write(Convert.ToByte(Groups().Count));
                for (int i = 0; i < Groups().Count; i++)
                {
                    ShotGroup group = Groups()[i];
                    binaryWriter.Write(Convert.ToByte(group.GetGroupId()));
                    binaryWriter.Write(Convert.ToByte(group.GetShots().Count));
                    for (int j = 0; j < group.GetShots().Count; j++)
                    {
                        InGameStatEntry entry = group.GetShots()[j];
                        binaryWriter.Write(Convert.ToByte((uint)entry.GetStat()));
                        binaryWriter.Write(entry.GetValue());
                    }
                }
                result = ms.ToArray();
            }
        }
        return result;
    }

    /// <summary>
    /// Reads fields in exactly the order written above. A short array makes ReadByte or ReadUInt32
    /// throw EndOfStreamException, leaving groups with only the groups completed before that point;
    /// trailing bytes are ignored.
    /// </summary>
    public override void Deserialize(byte[] a)
    {
        using (MemoryStream memStream = new MemoryStream(a))
        {
            using (BinaryReader binaryReader = new BinaryReader(memStream))
            {
                // Replaces any previous list so repeated calls do not append to old groups.
                SetGroups(new List<ShotGroup>());
                int num = Convert.ToInt32(binaryReader.ReadByte());
                for (int i = 0; i < num; i++)
                {
                    int groupId = Convert.ToInt32(binaryReader.ReadByte());
                    int num2 = Convert.ToInt32(binaryReader.ReadByte());
                    List<InGameStatEntry> list = new List<InGameStatEntry>();
                    for (int j = 0; j < num2; j++)
                    {
                        // The stat byte is cast straight to the enum, so values without a named
                        // member are kept as they are.
                        InGameStatId inGameStatId = (InGameStatId)Convert.ToUInt32(binaryReader.ReadByte());
                        uint num3 = binaryReader.ReadUInt32();
                        list.Add(new InGameStatEntry(inGameStatId, num3));
                    }
                    Groups().Add(new ShotGroup(groupId, list));
                }
            }
        }
    }
}

/// <summary>
/// Array-backed stack: items[0..size-1] hold the elements with the top at items[size-1]. Every
/// mutation except TrimExcess's no-op case bumps version so live enumerators can detect it.
/// </summary>
internal sealed class ValueStack<T0> : System.Collections.Generic.IEnumerable<T0>, System.Collections.ICollection, System.Collections.IEnumerable
{
    /// <summary>
    /// Struct enumerator that walks from top to bottom. index -2 means not started, -1 means
    /// finished or disposed, and any other value is the slot of current.
    /// </summary>
    public struct LifoStackEnumerator : System.Collections.Generic.IEnumerator<T0>, System.Collections.IEnumerator, IDisposable
    {
        private ValueStack<T0> stack;

        private int index;

        private int version;

        private T0 current;

        /// <summary>
        /// Throws before the first MoveNext and after the end rather than returning a stale value.
        /// </summary>
        public T0 Current
        {
            get
            {
                switch (index)
                {
                    case -2:
                        throw new InvalidOperationException(ResourceStrings.Lookup(-700093270));
                    case -1:
                        throw new InvalidOperationException(ResourceStrings.Lookup(-700093305));
                    default:
                        return current;
                }
            }
        }

        object System.Collections.IEnumerator.Current
        {
            get
            {
                switch (index)
                {
                    case -2:
                        throw new InvalidOperationException(ResourceStrings.Lookup(-700093270));
                    case -1:
                        throw new InvalidOperationException(ResourceStrings.Lookup(-700093305));
                    default:
                        return current;
                }
            }
        }

        internal LifoStackEnumerator(ValueStack<T0> a)
        {
            stack = a;
            version = stack.version;
            index = -2;
            current = default(T0);
        }

        public void Dispose()
        {
            index = -1;
        }

        /// <summary>
        /// Throws if the stack changed since creation. The first call jumps to the top slot and
        /// later calls step down one slot. Example with three items: slots 2, 1, 0 are returned,
        /// then index becomes -1, current is reset and every further call returns false.
        /// </summary>
        public bool MoveNext()
        {
            if (version != stack.version)
            {
                throw new InvalidOperationException(ResourceStrings.Lookup(-700093262));
            }
            if (index == -2)
            {
                index = stack.size - 1;
                bool result = index >= 0;
                if (result)
                {
                    current = stack.items[index];
                }
                return result;
            }
            if (index == -1)
            {
                return false;
            }
            // Decrementing past 0 lands on -1, the finished marker checked above.
            bool result2 = --index >= 0;
            if (result2)
            {
                current = stack.items[index];
            }
            else
            {
                current = default(T0);
            }
            return result2;
        }

        /// <summary>
        /// Also checks version, so a reset cannot revive an enumerator over a changed stack.
        /// </summary>
        void System.Collections.IEnumerator.Reset()
        {
            if (version != stack.version)
            {
                throw new InvalidOperationException(ResourceStrings.Lookup(-700093262));
            }
            index = -2;
            current = default(T0);
        }
    }

    /// <summary>
    /// Shared zero-length array so an empty stack allocates nothing until the first Push.
    /// </summary>
    private static T0[] emptyArray = new T0[0];

    private T0[] items;

    private int size;

    private int version;

    [NonSerialized]
    private object syncRoot;

    public int Count
    {
        get
        {
            return size;
        }
    }

    bool System.Collections.ICollection.IsSynchronized
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// CompareExchange stores a new object only if none is there yet, so racing callers all get the
    /// same lock object.
    /// </summary>
    object System.Collections.ICollection.SyncRoot
    {
        get
        {
            if (syncRoot == null)
            {
                Interlocked.CompareExchange(ref syncRoot, new object(), null);
            }
            return syncRoot;
        }
    }

    public ValueStack()
    {
        items = emptyArray;
        size = 0;
        version = 0;
    }

    public ValueStack(int capacity)
    {
        if (capacity < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.Lookup(-700093193), ResourceStrings.Lookup(-700093190));
        }
        items = new T0[capacity];
        size = 0;
        version = 0;
    }

    /// <summary>
    /// Elements are stored in the source's order, so the source's last element becomes the top. The
    /// ICollection path sizes the array exactly; other sequences start at capacity 4 and grow
    /// through Push.
    /// </summary>
    public ValueStack(System.Collections.Generic.IEnumerable<T0> collection)
    {
        if (collection == null)
        {
            throw new ArgumentNullException(ResourceStrings.Lookup(-700093207));
        }
        System.Collections.Generic.ICollection<T0> collection2 = collection as System.Collections.Generic.ICollection<T0>;
        if (collection2 != null)
        {
            int count = collection2.Count;
            items = new T0[count];
            collection2.CopyTo(items, 0);
            size = count;
        }
        else
        {
            size = 0;
            items = new T0[4];
            using (IEnumerator<T0> enumerator = collection.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Push(enumerator.Current);
                }
            }
        }
    }

    public void Clear()
    {
        // Clears only the used slots so the stack drops its references; capacity is kept.
        Array.Clear(items, 0, size);
        size = 0;
        version++;
    }

    /// <summary>
    /// Scans from the top down. A null item matches only null slots; otherwise null slots are
    /// skipped, so Equals is never called with a null stored item.
    /// </summary>
    public bool Contains(T0 item)
    {
        int num = size;
        System.Collections.Generic.EqualityComparer<T0> @default = System.Collections.Generic.EqualityComparer<T0>.Default;
        while (num-- > 0)
        {
            if (item == null)
            {
                if (items[num] == null)
                {
                    return true;
                }
                continue;
            }
            if (items[num] != null && @default.Equals(items[num], item))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Writes top first: after pushing 1, 2, 3 the raw copy is [1, 2, 3] and the reverse turns it
    /// into [3, 2, 1], matching ToArray and enumeration order. arrayIndex equal to Length passes
    /// only when the stack is empty.
    /// </summary>
    public void CopyItemsTo(T0[] array, int arrayIndex)
    {
        if (array == null)
        {
            throw new ArgumentNullException(ResourceStrings.Lookup(-700093220));
        }
        if (arrayIndex < 0 || arrayIndex > array.Length)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.Lookup(-700093245), ResourceStrings.Lookup(-700093386));
        }
        if (array.Length - arrayIndex < size)
        {
            throw new ArgumentException(ResourceStrings.Lookup(-700093436));
        }
        Array.Copy(items, 0, array, arrayIndex, size);
        Array.Reverse(array, arrayIndex, size);
    }

    /// <summary>
    /// Same order as CopyItemsTo, plus checks for a one-dimensional, zero-based array; an element
    /// type mismatch is rethrown as ArgumentException.
    /// </summary>
    void System.Collections.ICollection.CopyTo(Array array, int arrayIndex)
    {
        if (array == null)
        {
            throw new ArgumentNullException(ResourceStrings.Lookup(-700093314));
        }
        if (array.Rank != 1)
        {
            throw new ArgumentException(ResourceStrings.Lookup(-700093339));
        }
        if (array.GetLowerBound(0) != 0)
        {
            throw new ArgumentException(ResourceStrings.Lookup(-700093376));
        }
        if (arrayIndex < 0 || arrayIndex > array.Length)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.Lookup(-700093020), ResourceStrings.Lookup(-700093013));
        }
        if (array.Length - arrayIndex < size)
        {
            throw new ArgumentException(ResourceStrings.Lookup(-700093049));
        }
        try
        {
            Array.Copy(items, 0, array, arrayIndex, size);
            Array.Reverse(array, arrayIndex, size);
        }
        catch (ArrayTypeMismatchException)
        {
            throw new ArgumentException(ResourceStrings.Lookup(-700092936));
        }
    }

    /// <summary>
    /// Shrinks only when under 90 percent full. Example: capacity 10 gives a threshold of 9, so 8
    /// items trim to an array of 8, while 9 items leave it unchanged.
    /// </summary>
    public void TrimExcess()
    {
        int num = (int)((double)items.Length * 0.9);
        if (size < num)
        {
            T0[] array = new T0[size];
            Array.Copy(items, 0, array, 0, size);
            items = array;
            version++;
        }
    }

    public T0 Peek()
    {
        if (size == 0)
        {
            throw new InvalidOperationException(ResourceStrings.Lookup(-700092968));
        }
        return items[size - 1];
    }

    /// <summary>
    /// The slot is reset to default after reading so the stack no longer holds the popped value.
    /// </summary>
    public T0 Pop()
    {
        if (size == 0)
        {
            throw new InvalidOperationException(ResourceStrings.Lookup(-700092968));
        }
        version++;
        T0[] array = items;
        int num;
        size = (num = size - 1);
        T0 result = array[num];
        items[size] = default(T0);
        return result;
    }

    public void Push(T0 item)
    {
        // Doubles capacity when full, starting at 4 from an empty array: 0 to 4, 4 to 8, 8 to 16.
        // The copy keeps bottom-to-top order.
        if (size == items.Length)
        {
            T0[] array = new T0[(items.Length != 0) ? (2 * items.Length) : 4];
            Array.Copy(items, 0, array, 0, size);
            items = array;
        }
        items[size++] = item;
        version++;
    }

    /// <summary>
    /// Reads from the top down, so index 0 of the result is what Pop would return next.
    /// </summary>
    public T0[] ToArray()
    {
        T0[] array = new T0[size];
        for (int num = 0; num < size; num++)
        {
            array[num] = items[size - num - 1];
        }
        return array;
    }

    /// <summary>
    /// Returns the struct directly; the interface versions below box it.
    /// </summary>
    public LifoStackEnumerator GetStackEnumerator()
    {
        return new LifoStackEnumerator(this);
    }

    System.Collections.Generic.IEnumerator<T0> System.Collections.Generic.IEnumerable<T0>.GetEnumerator()
    {
        return new ValueStack<T0>.LifoStackEnumerator(this);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return new ValueStack<T0>.LifoStackEnumerator(this);
    }
}
