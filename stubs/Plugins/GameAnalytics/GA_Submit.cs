// Stand-in for the GameAnalytics Unity SDK: the queue of events waiting to be submitted. The
// stand-in submits nothing; the queue holds what was recorded.
using System.Collections.Generic;

public static class GA_Submit
{
    public enum CategoryType
    {
        GA_Event,
        GA_Purchase,
        GA_Error
    }

    public class Item
    {
        public CategoryType Type;

        public Dictionary<string, object> Parameters;

        public float AddTime;
    }

    public static readonly List<Item> Queue = new List<Item>();

    internal static void Add(CategoryType type, Dictionary<string, object> parameters)
    {
        lock (Queue)
        {
            Queue.Add(new Item { Type = type, Parameters = parameters, AddTime = UnityEngine.Time.time });
        }
    }
}
