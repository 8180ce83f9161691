// Stand-in for the Unity engine: KeyCode (the keys the code names, with the engine's values).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        C = 99,
        RightShift = 303,
        LeftShift = 304,
        LeftControl = 306
    }
}
