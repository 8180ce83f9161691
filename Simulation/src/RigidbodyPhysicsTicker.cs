/*
 * Recomputes a rigidbody's center of mass, inertia and drag on a thread-pool thread whenever its
 * mass changes, and applies the results on the physics tick. Each PhysicsTick first applies any
 * finished result under syncRoot. Then, if the mass changed and no calculation is running, it
 * copies the grid's dirty cubes and queues a recalculation. isCalculating stops a second job from
 * starting, and the cubes list from being refilled, while one is running.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Svelto.DataStructures;
using Svelto.Ticker;
using UnityEngine;

internal sealed class RigidbodyPhysicsTicker : IPhysicallyTickable
{
    private float angularDrag;
    private WaitCallback recalculateCallback;
    private InertiaAligner aligner;
    private Vector3 centerOfMass;
    private bool debug;
    private bool massChanged;
    private float drag;
    private bool resultReady;
    private Vector3 inertiaTensor;
    private Quaternion inertiaTensorRotation;
    private IWorldGrid grid;
    private FasterList<Cube> cubes;
    private float lastMass;
    private Rigidbody rigidbody;
    private volatile bool isCalculating;
    private ITicker ticker;
    private object syncRoot = new object();

    public RigidbodyPhysicsTicker(Rigidbody rigidbody, IWorldGrid view, ITicker ticker, bool debug)
    {
        int capacity = view.GetLoadedChunkCount();
        this.rigidbody = rigidbody;
        grid = view;
        this.debug = debug;
        cubes = new FasterList<Cube>(capacity);
        recalculateCallback = threadCall;
        this.ticker = ticker;
        // The callback writes its results under syncRoot and only stores values and sets
        // resultReady. preUpdate applies them to the rigidbody on a later tick.
        aligner = new InertiaAligner(result =>
        {
            lock(syncRoot)
            {
                centerOfMass = result.center;
                inertiaTensor = result.offset;
                inertiaTensorRotation = result.rotation;
                drag = result.mass;
                angularDrag = result.inertia;
                resultReady = true;
            }
        }, capacity);
    }

    public void PhysicsTick(float deltaTime)
    {
        // Once the rigidbody is gone, the ticker removes itself and does nothing more.
        if(rigidbody == null)
        {
            ticker.Remove(this);
            return;
        }
        preUpdate();
        postUpdate();
    }

    private void threadCall(object state)
    {
        isCalculating = true;
        System.Threading.Thread.MemoryBarrier();
        try
        {
            aligner.Recalculate(cubes, debug);
        }
        catch(Exception exception)
        {
            Utility.Console.LogError(string.Format(ResourceStrings.Lookup(-700154675), exception.Message, exception.StackTrace));
        }
        finally
        {
            // Cleared in finally so that a failed calculation still lets the next mass change
            // start a new one.
            isCalculating = false;
            System.Threading.Thread.MemoryBarrier();
        }
    }

    private void post()
    {
        HashSet<Cube> items = grid.GetDirtyEntities();
        cubes.Clear();
        cubes.AddRange(items);
        // Set before queueing, not only in threadCall, so a tick that runs before the worker
        // starts doesn't post again.
        isCalculating = true;
        System.Threading.Thread.MemoryBarrier();
        System.Threading.ThreadPool.QueueUserWorkItem(recalculateCallback);
    }

    private void postUpdate()
    {
        // Changes accumulate until a job can start. lastMass starts at 0, so a body with mass 5
        // triggers a calculation on its first tick.
        massChanged |= !Mathf.Approximately(rigidbody.mass, lastMass);
        System.Threading.Thread.MemoryBarrier();
        if(massChanged && !isCalculating)
        {
            post();
            lastMass = rigidbody.mass;
            massChanged = false;
        }
    }

    private void preUpdate()
    {
        lock(syncRoot)
        {
            if(resultReady)
            {
                rigidbody.centerOfMass = centerOfMass;
                rigidbody.inertiaTensor = inertiaTensor;
                rigidbody.inertiaTensorRotation = inertiaTensorRotation;
                rigidbody.drag = drag;
                rigidbody.angularDrag = angularDrag;
                resultReady = false;
            }
        }
    }
}
