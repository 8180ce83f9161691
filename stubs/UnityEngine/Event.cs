// Stand-in for the Unity engine: Event, the GUI event being handled (one a frame, during the OnGUI pass; none outside it).
namespace UnityEngine
{
    public sealed class Event
    {
        public static Event current { get; internal set; }
        public bool isKey { get; set; }
    }
}
