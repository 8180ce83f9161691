using System;
using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Reports the height of a rigidbody's centre of mass above a start height to subscribers, and
/// reports whether its object is active in the hierarchy.
/// </summary>
internal class AltitudeTicker : ITickable
{
    Rigidbody attachedObject;

    GameObject attachedGameObject;

    int tickCounter;

    bool isActive;

    float startingHeight;

    event Action<float> altitudeSet;

    event Action<bool> activeSet;

    public AltitudeTicker()
    {
        // No-op handlers keep the events non-null, so they can be invoked without a null check.
        altitudeSet = IgnoreAltitude;

        activeSet = IgnoreActiveState;
    }

    protected virtual int GetTickInterval()
    {
        return 1;
    }

    public virtual void Initialize(Rigidbody attachedObject,
        float startHeight,
        ITicker gameTicker)
    {
        CubeAltimeter[] altimeters =
            attachedObject.GetComponentsInChildren<CubeAltimeter>();

        // Without altimeters, the ticker is never registered and never ticks.
        if (altimeters.Length == 0)
        {
            return;
        }

        for (int i = 0; i < altimeters.Length; i++)
        {
            altimeters[i].SetAltimeterManager(this);
        }

        this.attachedObject = attachedObject;
        attachedGameObject  = this.attachedObject.gameObject;

        startingHeight = startHeight;

        UpdateAltitude();

        gameTicker.Add(this);
    }

    public void Subscribe(Action<float> altitudeCallback,
        Action<bool> activeCallback)
    {
        altitudeSet += altitudeCallback;
        activeSet   += activeCallback;

        // A new subscriber gets the current active state at once, but no altitude until the next
        // update.
        activeCallback(isActive);
    }

    public void Unsubscribe(Action<float> altitudeCallback,
        Action<bool> activeCallback)
    {
        altitudeSet -= altitudeCallback;
        activeSet   -= activeCallback;
    }

    public void Tick(float deltaSec)
    {
        if (attachedObject != null)
        {
            if (attachedGameObject.activeInHierarchy != isActive)
            {
                isActive = attachedGameObject.activeInHierarchy;
                activeSet(isActive);
            }

            if (isActive == true)
            {
                // Because of the pre-increment and the strict comparison, an interval of 1 updates
                // every second tick. For example, with interval n the update runs every n+1 ticks.
                if (++tickCounter > GetTickInterval())
                {
                    UpdateAltitude();
                    tickCounter = 0;
                }
            }
        }
    }

    void UpdateAltitude()
    {
        // Height is relative, so it is 0 at the start height.
        var altitude = attachedObject.worldCenterOfMass.y - startingHeight;
        altitudeSet(altitude);
    }

    static void IgnoreAltitude(float altitude)
    {
        // NO OP
    }

    static void IgnoreActiveState(bool active)
    {
        // NO OP
    }
}
