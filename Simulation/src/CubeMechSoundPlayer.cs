#pragma warning disable 109
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Fabric;
		 
/// <summary>
/// Plays movement, destroy, pickup, teleport and shield sounds for a group of walker legs. Every
/// sound is picked by tier, snapped to 1, 5, 9 or 11, and the looped sounds play from an anchor at
/// the leg nearest the camera.
/// </summary>
internal sealed class CubeMechSoundPlayer
{
    /// <summary>
    /// Each table holds keys 1, 5, 9 and 11 only; SnapTier produces these from any positive
    /// average.
    /// </summary>
    private static readonly Dictionary<int, string> stateSwitchEvents;
    private static readonly Dictionary<int, string> legStepEvents;
    private static readonly Dictionary<int, string> legStopEvents;
    private static readonly Dictionary<int, string> moveLoopEvents;
    private static readonly Dictionary<int, string> destroyEvents;
    private static readonly Dictionary<int, string> pickupEvents;
    private static readonly Dictionary<int, string> teleportStartEvents;
    private static readonly Dictionary<int, string> teleportLoopEvents;
    private static readonly Dictionary<int, string> shieldOnEvents;
    private static readonly Dictionary<int, string> shieldOffEvents;

    private Transform soundAnchor;
    private Transform cameraTransform;
    private string moveLoopEvent;
    private string teleportLoopEvent;
    private bool animating;
    private bool destroying;
    private bool pickingUp;
    private bool teleporting;
    private bool shielded;

    public CubeMechSoundPlayer( global::UnityEngine.GameObject owner )
    {
        GameObject anchor = new GameObject( global::ResourceStrings.Lookup(-700158026) );
		this.soundAnchor = anchor.transform;
		this.soundAnchor.parent = owner.transform;
		this.soundAnchor.localPosition = Vector3.zero;
		this.soundAnchor.localRotation = Quaternion.identity;
		// Camera.main is read once here; if the main camera changes later, distances are still
		// measured from the old one.
		this.cameraTransform = Camera.main.transform;
    }

    public void StopAllLoops()
    {
        // Skips stopping when Fabric's EventManager is gone, for example during teardown, since
        // every post goes through it.
        if (EventManager.Instance != null)
        {
            this.StopMoveLoop();
            this.StopTeleportLoop();
        }
    }

    public void PostSound( global::UnityEngine.GameObject anchorGo )
    {
        // Throws KeyNotFoundException while tier is -1 or 0, since the tables have no such key.
        EventManager.Instance.PostEvent(stateSwitchEvents[this.tier], EventAction.PlaySound, null, anchorGo);
    }

    public void PlayLegStep( global::Simulation.CubeMechLeg component, global::System.Int32 legIndex, global::System.Int32 legCount )
    {
        this.PostLegEvent( component, (string) legStepEvents[this.tier], legIndex, legCount );
    }

    public void PlayLegStop( global::Simulation.CubeMechLeg component, global::System.Int32 legIndex, global::System.Int32 legCount )
    {
        this.PostLegEvent( component, (string) legStopEvents[this.tier], legIndex, legCount );
    }

    private void PostLegEvent( global::Simulation.CubeMechLeg component, string event_, global::System.Int32 legIndex, global::System.Int32 legCount )
    {
        // A single leg always plays; with several legs, leg 0 never plays and a repeat of the last
        // index is skipped, so the same leg graphic does not play twice in a row.
        if (legCount == 1 || (legIndex >= 1 && component.legGraphics.Index != this.lastLegIndex))
		{
		    EventManager.Instance.PostEvent(event_, EventAction.PlaySound, null, component.gameObject);
		    this.lastLegIndex = component.legGraphics.Index;
		}
    }

    private void StartMoveLoop()
    {
        // Stops any running loop first, so a loop is never left playing with its event name lost.
        this.StopMoveLoop();
		// Tier -1 means no tier has been computed yet, so no loop starts. Tier 0 passes this
		// check, but the table lookup for it throws.
		if (this.tier >= 0)
		{
		    this.moveLoopEvent = (string) moveLoopEvents[this.tier];
		    this.PostSound( this.soundAnchor.gameObject );
		    EventManager.Instance.PostEvent(this.moveLoopEvent, EventAction.PlaySound, null, this.soundAnchor.gameObject);
		}
    }

    private void StopMoveLoop()
    {
        if (this.moveLoopEvent != null)
		{
		    // The state-switch sound is posted before the stop as well as before the start,
		    // matching StartMoveLoop.
		    this.PostSound( this.soundAnchor.gameObject );
		    EventManager.Instance.PostEvent(this.moveLoopEvent, EventAction.StopSound, null, this.soundAnchor.gameObject);
		    this.moveLoopEvent = null;
		}
    }

    private void PlayDestroy()
    {
        this.PostSound( this.soundAnchor.gameObject );
		EventManager.Instance.PostEvent(destroyEvents[this.tier], EventAction.PlaySound, null, this.soundAnchor.gameObject);
    }

    private void PlayPickup()
    {
        this.PostSound( this.soundAnchor.gameObject );
		EventManager.Instance.PostEvent(pickupEvents[this.tier], EventAction.PlaySound, null, this.soundAnchor.gameObject);
    }

    private void PlayShieldOn()
    {
        EventManager.Instance.PostEvent(shieldOnEvents[this.tier], EventAction.PlaySound, null, this.soundAnchor.gameObject);
    }

    private void PlayShieldOff()
    {
        EventManager.Instance.PostEvent(shieldOffEvents[this.tier], EventAction.PlaySound, null, this.soundAnchor.gameObject);
    }

    private void StartTeleportLoop()
    {
        this.StopTeleportLoop();
		if (this.tier >= 0)
		{
		    this.teleportLoopEvent = (string) teleportLoopEvents[this.tier];
		    EventManager.Instance.PostEvent(this.teleportLoopEvent, EventAction.PlaySound, null, this.soundAnchor.gameObject);
		    EventManager.Instance.PostEvent((string) teleportStartEvents[this.tier], EventAction.PlaySound, null, this.soundAnchor.gameObject);
		}
    }

    private void StopTeleportLoop()
    {
        if (this.teleportLoopEvent != null)
		{
		    EventManager.Instance.PostEvent(this.teleportLoopEvent, EventAction.StopSound, null, this.soundAnchor.gameObject);
		    this.teleportLoopEvent = null;
		}
    }

    public void UpdateFromLegs( global::Svelto.DataStructures.FasterList<global::Simulation.CubeMechLeg> components )
    {
        // Reads the camera position once, so every leg is measured against the same point.
        Vector3 position = this.cameraTransform.position;
		global::Simulation.CubeMechLeg leg;
		global::CubeMoveState legData;
		bool flag = false;
		bool flag2 = false;
		bool flag3 = false;
		bool flag4 = false;
		bool flag5 = false;
		float tierSum = 0f;
		// Starts at float.MaxValue, so the first leg with a transform is always the nearest so
		// far.
		float num = 3.40282347E+38f;
		global::Simulation.CubeMechLeg nearestComponent = null;
		for (int i = 0; i < components.Count; i++)
		{
		    leg = components[i];
			legData = leg.legData;
		    global::RotorState legGraphics = leg.legGraphics;
		    // Legs without a transform are left out of the flags and the nearest search.
		    if (leg.T == null)
		    {
		        continue;
		    }

		    flag |= (!legData.IsLocked || (legGraphics.Down && !legGraphics.Front));
		    flag2 |= legData.IsRotating;
		    flag3 |= (legData.GetHeld() && legGraphics.Left);
		    flag4 |= legData.IsVisible;
		    flag5 |= legData.IsAttached;
		    // Adds every leg with a transform, but the average below divides by the full count,
		    // including skipped legs. For example tiers 6 and 6 plus one skipped leg give 12/3 =
		    // 4, which snaps to 1.
		    tierSum += leg.tier;
		    float sqrMagnitude = (leg.T.position - position).sqrMagnitude;
		    if (sqrMagnitude < num)
		    {
		        num = sqrMagnitude;
		        nearestComponent = leg;
		    }

		}

		// An empty list gives 0/0 = NaN. Mathf.RoundToInt of NaN is undefined, so the tier is
		// unreliable in that case.
		this.tier = Mathf.RoundToInt( tierSum / components.Count );
		this.SnapTier();
		if (nearestComponent != null)
		{
		    this.soundAnchor.position = nearestComponent.position;
		}
		// An empty list clears animate and teleport, so their loops stop.
		if (components.Count == 0)
		{
		    flag = false;
		    flag4 = false;
		}
		this.ApplyStates( flag, flag2, flag3, flag4, flag5 );

    }

    private void ApplyStates( bool animate, bool destroy, bool pickup, bool isTeleporter, bool isShield )
    {
        // Destroy overrides animate, so the move loop stops while destroying.
        if (destroy)
        {
            animate = false;
        }

        this.UpdateAnimate( animate );
		this.UpdateDestroy( destroy );
		this.UpdatePickup( pickup );
		this.UpdateTeleporter( isTeleporter );
		this.UpdateShield( isShield );
    }

    /// <summary>
    /// The move loop starts and stops only on a change of state; repeated calls with the same value
    /// post nothing.
    /// </summary>
    private void UpdateAnimate( bool animate )
    {
        if (!this.animating && animate)
        {
            this.animating = animate;
            this.StartMoveLoop();
        }
        else if (this.animating && !animate)
        {
            this.animating = animate;
            this.StopMoveLoop();
        }
        this.animating = animate;
    }

    /// <summary>
    /// Destroy plays once on the rising edge only; clearing the flag plays nothing.
    /// </summary>
    private void UpdateDestroy( bool destroy )
    {
        if (!this.destroying && destroy)
        {
            this.destroying = destroy;
            this.PlayDestroy();
        }
        this.destroying = destroy;
    }

    private void UpdatePickup( bool pickup )
    {
        if (!this.pickingUp && pickup)
        {
            this.pickingUp = pickup;
            this.PlayPickup();
        }
        this.pickingUp = pickup;
    }

    private void UpdateTeleporter( bool enter )
    {
        if (!this.teleporting && enter)
        {
            this.teleporting = enter;
            this.StartTeleportLoop();
        }
        else if (this.teleporting && !enter)
        {
            this.teleporting = enter;
            this.StopTeleportLoop();
        }
        this.teleporting = enter;
    }

    private void UpdateShield( bool enter )
    {
        if (!this.shielded && enter)
        {
            this.shielded = enter;
            this.PlayShieldOn();
        }
        else if (this.shielded && !enter)
        {
            this.shielded = enter;
            this.PlayShieldOff();
        }
        this.shielded = enter;
    }

    /// <summary>
    /// Snaps to buckets: 1–4 to 1, 5–8 to 5, 9–10 to 9, and above 10 to 11. Zero and negative
    /// values are left unchanged.
    /// </summary>
    private void SnapTier()
    {
        if (this.tier >= 1 && this.tier <= 4)
        {
            this.tier = 1;
        }
        else if (this.tier >= 5 && this.tier <= 8)
        {
            this.tier = 5;
        }
        else if (this.tier >= 9 && this.tier <= 10)
        {
            this.tier = 9;
        }
        else if (this.tier > 10)
        {
            this.tier = 11;
        }
    }

	/// <summary>
	/// -1 means no tier yet; the lookups need a positive value that SnapTier has processed.
	/// </summary>
	private int tier = -1;

	/// <summary>
	/// -1 lets the first leg with a nonzero index play.
	/// </summary>
	private int lastLegIndex = -1;

    static CubeMechSoundPlayer()
    {
        Dictionary<int, string> dictionary = new Dictionary<int, string>();
		dictionary.Add(1, ResourceStrings.Lookup(-700160865));
		dictionary.Add(5, ResourceStrings.Lookup(-700160784));
		dictionary.Add(9, ResourceStrings.Lookup(-700160811));
		dictionary.Add(11, ResourceStrings.Lookup(-700160970));
		CubeMechSoundPlayer.stateSwitchEvents = dictionary;
		dictionary = new Dictionary<int, string>();
		dictionary.Add(1, ResourceStrings.Lookup(-700160981));
		dictionary.Add(5, ResourceStrings.Lookup(-700161009));
		dictionary.Add(9, ResourceStrings.Lookup(-700160925));
		dictionary.Add(11, ResourceStrings.Lookup(-700160953));
		CubeMechSoundPlayer.legStepEvents = dictionary;
		dictionary = new Dictionary<int, string>();
		dictionary.Add(1, ResourceStrings.Lookup(-700160581));
		dictionary.Add(5, ResourceStrings.Lookup(-700160615));
		dictionary.Add(9, ResourceStrings.Lookup(-700160537));
		dictionary.Add(11, ResourceStrings.Lookup(-700160571));
		CubeMechSoundPlayer.legStopEvents = dictionary;
		dictionary = new Dictionary<int, string>();
		dictionary.Add(1, ResourceStrings.Lookup(-700160733));
		dictionary.Add(5, ResourceStrings.Lookup(-700160742));
		dictionary.Add(9, ResourceStrings.Lookup(-700160651));
		dictionary.Add(11, ResourceStrings.Lookup(-700160660));
		CubeMechSoundPlayer.moveLoopEvents = dictionary;
		dictionary = new Dictionary<int, string>();
		dictionary.Add(1, ResourceStrings.Lookup(-700160697));
		dictionary.Add(5, ResourceStrings.Lookup(-700160322));
		dictionary.Add(9, ResourceStrings.Lookup(-700160343));
		dictionary.Add(11, ResourceStrings.Lookup(-700160384));
		CubeMechSoundPlayer.destroyEvents = dictionary;
		dictionary = new Dictionary<int, string>();
		dictionary.Add(1, ResourceStrings.Lookup(-700160261));
		dictionary.Add(5, ResourceStrings.Lookup(-700160302));
		dictionary.Add(9, ResourceStrings.Lookup(-700160307));
		dictionary.Add(11, ResourceStrings.Lookup(-700160476));
		CubeMechSoundPlayer.pickupEvents = dictionary;
		dictionary = new Dictionary<int, string>();
		dictionary.Add(1, ResourceStrings.Lookup(-700160481));
		dictionary.Add(5, ResourceStrings.Lookup(-700160393));
		dictionary.Add(9, ResourceStrings.Lookup(-700160401));
		dictionary.Add(11, ResourceStrings.Lookup(-700160441));
		CubeMechSoundPlayer.teleportStartEvents = dictionary;
		dictionary = new Dictionary<int, string>();
		dictionary.Add(1, ResourceStrings.Lookup(-700160065));
		dictionary.Add(5, ResourceStrings.Lookup(-700160112));
		dictionary.Add(9, ResourceStrings.Lookup(-700160011));
		dictionary.Add(11, ResourceStrings.Lookup(-700160042));
		CubeMechSoundPlayer.teleportLoopEvents = dictionary;
		dictionary = new Dictionary<int, string>();
		dictionary.Add(1, ResourceStrings.Lookup(-700160053));
		dictionary.Add(5, ResourceStrings.Lookup(-700160224));
		dictionary.Add(9, ResourceStrings.Lookup(-700160231));
		dictionary.Add(11, ResourceStrings.Lookup(-700160130));
		CubeMechSoundPlayer.shieldOnEvents = dictionary;
		dictionary = new Dictionary<int, string>();
		dictionary.Add(1, ResourceStrings.Lookup(-700160169));
		dictionary.Add(5, ResourceStrings.Lookup(-700160182));
		dictionary.Add(9, ResourceStrings.Lookup(-700161887));
		dictionary.Add(11, ResourceStrings.Lookup(-700161916));
		CubeMechSoundPlayer.shieldOffEvents = dictionary;
    }
}
