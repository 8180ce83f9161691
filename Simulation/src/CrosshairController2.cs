/*
 * Keeps crosshair state for the local weapon and relays it to registered CrosshairController items
 * and to listeners. Framework initialization subscribes to zoom and crosshair-type updates from
 * the zoom engine and audio service, and destruction unsubscribes them. Those updates set the
 * scope flag and the current crosshair, and a crosshair update also raises crosshairChanged.
 * SetWeapon gathers the crosshair types of a weapon's parts and raises weaponChanged, while
 * NotifyAim and UpdateItems push aim feedback and spread to every item. Position, index and flag
 * are plain stored values.
 */
using System;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Simulation;
using UnityEngine;

internal sealed class CrosshairController2 : IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
    private bool isWithScope;
    private GameObject weaponObject;
    private WeaponRaycast weaponRaycast;
    private CrosshairType currentCrosshair;
    private Vector3 position;
    private int index;
    private bool flag;
    [Inject] public BoardService Board { private get; set; }
    [Inject] public TargetRegistry Targets { private get; set; }
    [Inject] public TargetHierarchyMap TargetHierarchy { private get; set; }
    [Inject] public WeaponZoomEngine ZoomEngine { private get; set; }
    [Inject] public AudioService Audio { private get; set; }
    private FasterList<CrosshairController> items = new FasterList<CrosshairController>();
    private FasterList<CrosshairType> crosshairTypes = new FasterList<CrosshairType>();
    /// <summary>
    /// The three callbacks start as empty lambdas, so they can be invoked without a null check even
    /// when nobody has subscribed.
    /// </summary>
    private Action weaponChanged = () =>
    {
        return;
    },
    crosshairChanged = () =>
    {
        return;
    };
    private Action<bool> aimChanged = (aiming) =>
    {
        return;
    };
    /// <summary>
    /// Synchronized makes every add and remove method here take a lock on this instance, so they
    /// run one at a time.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddWeaponChangedListener(Action listener)
    {
        weaponChanged += listener;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveWeaponChangedListener(Action listener)
    {
        weaponChanged -= listener;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddCrosshairChangedListener(Action listener)
    {
        crosshairChanged += listener;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveCrosshairChangedListener(Action value)
    {
        crosshairChanged -= value;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddAimChangedListener(Action<bool> listener)
    {
        aimChanged += listener;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveAimChangedListener(Action<bool> value)
    {
        aimChanged -= value;
    }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        ZoomEngine.AddZoomListener(new Action<PlayerState, float>(OnZoomChanged));
        Audio.AddCrosshairTypeListener(new Action<CrosshairType>(OnCrosshairChanged));
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // Removing a newly built delegate still undoes the subscription made at initialization,
        // because delegates compare equal by target and method.
        ZoomEngine.RemoveZoomListener(new Action<PlayerState, float>(OnZoomChanged));
        Audio.RemoveCrosshairTypeListener(new Action<CrosshairType>(OnCrosshairChanged));
    }

    public void SetPosition(Vector3 value)
    {
        position = value;
    }

    public Vector3 GetPosition()
    {
        return position;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    public bool IsFlagged()
    {
        return flag;
    }

    public void SetFlag(bool value)
    {
        flag = value;
    }

    public void SetWeapon(GameObject weapon)
    {
        weaponObject = weapon;
        weaponRaycast = weaponObject.GetComponentInChildren<WeaponRaycast>();
        // Every BaseWeaponMonoBehaviour under the weapon contributes its crosshair type once, and
        // the list is not cleared here, so types from earlier weapons stay in it. Example: parts
        // with types A, B, A add only A and B.
        foreach(BaseWeaponMonoBehaviour baseWeaponMonoBehaviour in weaponObject.GetComponentsInChildren<BaseWeaponMonoBehaviour>())
        {
            CrosshairType crosshairType = baseWeaponMonoBehaviour.crosshairType;
            if(!crosshairTypes.Contains(crosshairType))
            {
                crosshairTypes.Add(crosshairType);
            }
        }
        // Raised after the types are gathered, so listeners that read GetCrosshairTypes see this
        // weapon's types.
        weaponChanged();
    }

    public void ClearWeapon(GameObject o)
    {
        weaponRaycast = null;
    }

    public void AddItem(CrosshairController item)
    {
        items.Add(item);
    }

    public void RemoveItem(CrosshairController item)
    {
        items.Remove(item);
    }

    /// <summary>
    /// Every item gets the feedback, but listeners hear about it only when notify is true.
    /// </summary>
    public void NotifyAim(bool aiming, bool notify)
    {
        for(int i = 0; i < items.Count; i++)
        {
            CrosshairController item = items[i];
            item.PlayFeedback(aiming);
        }
        if(notify)
        {
            aimChanged(aiming);
        }
    }

    public void UpdateItems(float value)
    {
        for(int i = 0; i < items.Count; i++)
        {
            CrosshairController item = items[i];
            item.SetSpread(value);
        }
    }

    private void OnZoomChanged(PlayerState state, float value)
    {
        // Only the Zoomed state counts as scoped; any other state clears the flag that IsVisible
        // returns.
        isWithScope = (state == PlayerState.Zoomed);
    }

    private void OnCrosshairChanged(CrosshairType crosshairType)
    {
        currentCrosshair = crosshairType;
        crosshairChanged();
    }

    public CrosshairType GetCurrentCrosshair()
    {
        return currentCrosshair;
    }

    /// <summary>
    /// Returns the live list, not a copy, so later SetWeapon calls change what the caller holds.
    /// </summary>
    public FasterList<CrosshairType> GetCrosshairTypes()
    {
        return crosshairTypes;
    }

    public bool IsVisible()
    {
        return isWithScope;
    }
}
