/*
 * Pumps Steam API callbacks on every physics step and shuts the API down when this object is
 * destroyed.
 */
#region

using Steamworks;
using UnityEngine;

#endregion

public class SteamCore : MonoBehaviour
{
    private void OnDestroy()
    {
        SteamAPI.Shutdown();
    }

    private void FixedUpdate()
    {
        SteamAPI.RunCallbacks();
    }
}
