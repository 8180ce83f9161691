/*
 * Holds a fog colour set in the inspector; nothing here applies it to the scene.
 */
using UnityEngine;

public sealed class SceneFog : MonoBehaviour
{
    public Color globalFogColor;
}
