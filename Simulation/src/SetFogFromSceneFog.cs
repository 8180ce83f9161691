/*
 * A MonoBehaviour with an empty Start method and no other members.
 */
using UnityEngine;

public sealed class SetFogFromSceneFog : MonoBehaviour
{
    void Start()
    {
    }
}
