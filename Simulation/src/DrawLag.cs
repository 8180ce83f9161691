/*
 * Shows a ray for a set time, then destroys its own game object; lifeTime counts down each frame,
 * and a value of zero or below means it never expires. Two helpers sample a player history buffer
 * at a given time by finding the latest snapshot at or before it and the earliest snapshot after
 * it. They then blend the position or rotation at one snapshot index, and hold a one-sided value
 * instead of extrapolating.
 */
using System.Collections.Generic;
using UnityEngine;
using Svelto.IoC;

public sealed class DrawLag : MonoBehaviour
{
    public int creator = -1;
    public Ray ray;
    public float rayLength = 1.0f;
    public float lifeTime = -1.0f;
    public float timeStamp = 0;
    public Color color = Color.white;
    [Inject]
    internal RigidbodyRegistry rigidbodyDataContainer { private get; set; }
    [Inject]
    internal ObjectIdRegistry clientPool { private get; set; }
    [Inject]
    internal NetworkEventDispatcher3 networkEventManager { private get; set; }

    void Update() 
    {
        if (lifeTime > 0)
        {
            lifeTime -= Time.deltaTime;
            if (lifeTime < 0)
            {
                Destroy(gameObject);
                // Destroy takes effect at the end of the frame; a large positive lifeTime keeps
                // the countdown from crossing zero again and repeating the call.
                lifeTime = float.MaxValue;
            }
        }
    }

    Vector3 GetPositionAtTime(PlayerHistoryBuffer<PlayerPhysicsHistory> o, int index, float time)
    {
        PlayerPhysicsHistory oo;
        PlayerPhysicsHistory oo2;
        float lowestBefore = float.MinValue;
        float lowestAfter = float.MaxValue;
        oo = oo2 = null;
        int count = o.Capacity();
        // Every slot up to the capacity is scanned, so entry order in the buffer does not matter;
        // a snapshot stamped exactly at time counts as before.
        for (int i = 0; i < count; i++)
        {
            var oo3 = o.Get(i);
            if (oo3.timeStamp > time && oo3.timeStamp < lowestAfter)
            {
                oo2 = oo3;
                lowestAfter = oo3.timeStamp;
            }
            if (oo3.timeStamp <= time && oo3.timeStamp > lowestBefore)
            {
                oo = oo3;
                lowestBefore = oo3.timeStamp;
            }
        }

        // no extrapolation: hold the nearest position if data is missing on one side
        float lerp = (time - lowestBefore) / (lowestAfter - lowestBefore);
        // With snapshots at 1.0 and 1.5 and time 1.25, lerp is (1.25 - 1.0) / (1.5 - 1.0) = 0.5,
        // halfway between them. The fraction is used only when both sides were found.
        if (oo == null && oo2 != null) 
        {
            return oo2.Snapshots[index].Position;
        }
        if (oo != null && oo2 == null) 
        {
            return oo.Snapshots[index].Position;
        }
        if (oo2 == null && oo == null) 
        {
            return Vector3.zero;
        }

        // finally we can lerp
        return Vector3.Lerp(oo.Snapshots[index].Position, oo2.Snapshots[index].Position, lerp);
    }

    Quaternion GetRotationAtTime(PlayerHistoryBuffer<PlayerPhysicsHistory> o, int index, float time)
    {
        PlayerPhysicsHistory oo;
        PlayerPhysicsHistory oo2;
        float lowestBefore = float.MinValue;
        float lowestAfter = float.MaxValue;

        oo = oo2 = null;
        int count = o.Capacity();
        for (int i = 0; i < count; i++)
        {
            var oo3 = o.Get(i);
            if (oo3.timeStamp > time && oo3.timeStamp < lowestAfter)
            {
                oo2 = oo3;
                lowestAfter = oo3.timeStamp;
            }
            if (oo3.timeStamp <= time && oo3.timeStamp > lowestBefore)
            {
                oo = oo3;
                lowestBefore = oo3.timeStamp;
            }
        }
        
        // no extrapolation: hold the nearest rotation if data is missing on one side
        float lerp = (time - lowestBefore) / (lowestAfter - lowestBefore);
        // The snapshots are bracketed the same way as for positions. With none on either side the
        // result is the identity rotation, and otherwise it is slerped by the same fraction.
        if (oo == null && oo2 != null) 
        {
            return oo2.Snapshots[index].Rotation;
        }
        if (oo != null && oo2 == null) 
        {
            return oo.Snapshots[index].Rotation;
        }
        if (oo2 == null && oo == null) 
        {
            return Quaternion.identity;
        }
        
        // finally we can lerp
        return Quaternion.Slerp(oo.Snapshots[index].Rotation, oo2.Snapshots[index].Rotation, lerp);
    }

    sealed class MatrixBuffer
    {
        public List<Matrix4x4> matrices = new List<Matrix4x4>();
    }
}
