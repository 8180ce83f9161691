using UnityEngine;

public static partial class GameScenes
{
    // The multiplayer map: the object of the shared network components, found by its tag.
    static partial void BuildMultiplayer(GameObject root)
    {
        new GameObject("network") { tag = ResourceStrings.Lookup(-700066266) }.transform.parent = root.transform;
    }
}
