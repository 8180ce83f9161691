/*
 * Serializable record of a level name with two camera slots, each holding a position and a
 * rotation.
 */
#region

using System;
using UnityEngine;

#endregion

[Serializable]
public sealed class SupernovaCameraLocations
{
    public string levelName;

    public Vector3[] camPos = new Vector3[2];
    public Vector3[] camRot = new Vector3[2];

    public void NewCam(string levelName, int pos, Vector3 camPos, Vector3 camRot)
    {
        // Arrays shorter than two are replaced with fresh two-slot ones; pos must be 0 or 1, and
        // every call overwrites levelName.
        if (this.camPos.Length < 2)
        {
            this.camPos = new Vector3[2];
            this.camRot = new Vector3[2];
        }

        this.levelName = levelName;

        this.camPos[pos] = camPos;
        this.camRot[pos] = camRot;
    }
}
