using System;
using System.Collections.Generic;

/// <summary>
/// Fixed-size ring buffer of history frames. Every slot is pre-filled, so Get never returns an
/// unset slot.
/// </summary>
internal sealed class PlayerHistoryBuffer<T>
    where T : PlayerHistoryFrame, new()
{
    public PlayerHistoryBuffer(int capacity)
    {
        historyBuffer = new List<T>(capacity);
        for (var i = 0; i < capacity; i++)
        {
            historyBuffer.Add(Activator.CreateInstance<T>());
        }
    }

    /// <summary>
    /// Pushes the same instance once per slot, so every slot refers to one shared object.
    /// </summary>
    public void FillWith(T value)
    {
        for (var i = 0; i < historyBuffer.Count; i++)
        {
            Push(value);
        }
    }

    /// <summary>
    /// Overwrites the oldest slot and wraps at capacity. The count saturates at capacity.
    /// </summary>
    public void Push(T value)
    {
        // Records the slot being written so LastWrittenIndex returns it. It is -1 until the first
        // push.
        currentIndex = latestWriteIndex;
        historyBuffer[latestWriteIndex] = value;
        latestWriteIndex++;
        if (latestWriteIndex >= historyBuffer.Count)
        {
            latestWriteIndex = 0;
        }

        if (elementsCount < historyBuffer.Count)
        {
            elementsCount++;
        }
    }

    /// <summary>
    /// Index is a raw slot index, not an age. Negative values throw, and values past capacity
    /// return null.
    /// </summary>
    public T Get(int index)
    {
        if (index < historyBuffer.Count)
        {
            return historyBuffer[index];
        }

        return null;
    }

    public int Capacity()
    {
        return historyBuffer.Count;
    }

    public int Count()
    {
        return elementsCount;
    }

    public int LastWrittenIndex()
    {
        return currentIndex;
    }

    public int WriteIndex()
    {
        return latestWriteIndex;
    }

    /// <summary>
    /// Scans all slots regardless of write order, so results come back in slot order, not time
    /// order. The range includes the start and excludes the end.
    /// </summary>
    public T[] GetBetween(float startTimeStamp, float endTimeStamp)
    {
        var list = new List<T>();

        for (var i = 0; i < historyBuffer.Count; i++)
        {
            var item = historyBuffer[i];
            if (item.timeStamp >= startTimeStamp &&
                item.timeStamp < endTimeStamp)
            {
                list.Add(item);
            }
        }

        return list.ToArray();
    }

    private readonly List<T> historyBuffer;
    private int latestWriteIndex;
    private int elementsCount;
    private int currentIndex = -1;
}
