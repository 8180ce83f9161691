// Stand-in for the Unity engine: Event, the GUI event being handled (none outside OnGUI here).
namespace UnityEngine
{
    public sealed class Event
    {
        public static Event current { get; internal set; }
        public bool isKey { get; set; }
    }
}
