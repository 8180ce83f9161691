/*
 * Controls weapon zoom for the local player's machine. Owned ZoomNodes are indexed by node ID and
 * by weapon subcategory. The subcategory reported by the equip event decides whether zoom is
 * allowed and which zoomed field of view applies. Zoom input from MachineInputNode observers
 * becomes a Normal or Zoomed state. When that state changes, the engine hides or shows weapon
 * visuals, sets every cached camera's field of view, plays a sound and notifies listeners with the
 * zoom ratio. Visuals and cameras are collected when a machine is built, which must happen before
 * the first state change.
 */
using System;
using System.Collections.Generic;
using Fabric;
using Svelto.ES;
using Simulation;
using UnityEngine;
using System.Runtime;

internal sealed class WeaponZoomEngine : INodeEngine<INode>, IDependencyAware, Svelto.Context.IWaitForFrameworkDestruction, IEngine, INodeEngine
{
	/// <summary>
	/// Holds the first owned node added for each subcategory; later nodes of that subcategory are
	/// stored here only when that entry is removed.
	/// </summary>
	private Dictionary<WeaponSubCategory, ZoomNode> __dictZoomNodesFromSubcategory;
	
	private Dictionary<int, ZoomNode> __dictZoomNodesFromMachineID;
	
	/// <summary>
	/// Taken from the most recently added owned ZoomNode; input and equip events for other machine
	/// ids are ignored.
	/// </summary>
	private int __LocalPlayerMachineID;
	
	/// <summary>
	/// Subcategory last reported as equipped by the local player.
	/// </summary>
	private WeaponSubCategory __CrtEnumerative;
	
	/// <summary>
	/// Unzoomed field of view: 60 until CacheCameras reads the first camera's value.
	/// </summary>
	private float __defaultFovZoomCam1;
	
	private PlayerState ZoomType;
	
	private bool __bCanZoom;
	
	/// <summary>
	/// Zoomed field of view of the equipped weapon.
	/// </summary>
	private float __zoomScaler;
	
	/// <summary>
	/// Unzoomed field of view divided by the current one, so it is 1 when not zoomed.
	/// </summary>
	private float __zoomRatio;
	
	private bool __zoomBlocked;
	
	/// <summary>
	/// Button state from the previous input, used to detect a new press in toggle mode.
	/// </summary>
	private bool __wasZoomButtonDown;
	
	private Svelto.DataStructures.FasterList<UnityEngine.Renderer> leaderWeaponRenderers;
	
	private Svelto.DataStructures.FasterList<UIWidget> leaderWeaponUIWidgets;
	
	private PitLeaderFX leaderFXScript;
	
	private Xft.XWeaponTrail[] weaponTrail;
	
	private UnityEngine.Camera[] __cameras;
	
	/// <summary>
	/// True selects toggle zoom, where a press flips the state; false selects hold zoom. It is read
	/// once from Preferences.IsNotificationsOn when dependencies are injected.
	/// </summary>
	private bool __ZoomPressed;
	
	private System.Action<PlayerState, float> __WeaponZoomTypeUpdated;
	
	private AudioService __weaponEvents;
	
	private MachineBuilder3 __machineEvents;
	
	private AudioSettings __preferences;
	
	private IBoolEventSource __inputEvents;
	
	/// <summary>
	/// Holds the zoom ratio squared once ProcessFov has run, and 0 before that; exposed through
	/// GetSpeedFactor.
	/// </summary>
	private float __disabledTransparenceTransparency;
	
	/// <summary>
	/// One shared no-op delegate, so the listener delegate can be invoked without a null check.
	/// </summary>
	private static System.Action<PlayerState, float> __defaultZoomListener;
	
	public WeaponZoomEngine()
	{
		this.__dictZoomNodesFromSubcategory = new Dictionary<WeaponSubCategory, ZoomNode>();
		this.__dictZoomNodesFromMachineID = new Dictionary<int, ZoomNode>();
		this.__defaultFovZoomCam1 = 60f;
		this.__zoomScaler = 60f;
		this.__bCanZoom = true;
		this.__zoomRatio = 1f;
		if (__defaultZoomListener == null)
		{
			__defaultZoomListener = new System.Action<PlayerState, float>(__NoZoomListener);
		}
		this.__WeaponZoomTypeUpdated = __defaultZoomListener;
	}
	
	/// <summary>
	/// Synchronized locks on this instance, so listener changes made from different threads do not
	/// interleave.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddZoomListener(System.Action<PlayerState, float> listener)
	{
		this.__WeaponZoomTypeUpdated += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveZoomListener(System.Action<PlayerState, float> listener)
	{
		this.__WeaponZoomTypeUpdated -= listener;
	}

	void IDependencyAware.OnDependenciesInjected()
	{
		this.WeaponEvents.__RegisterLocalPlayerWeaponListner(this.__PlayerWeaponEquipped);
		this.MachineEvents.AddMachineCreatedListener(this.OnMachineBuilt);
		this.InputEvents.AddStateListener(this.__ZoomBlockedChanged);
		this.__ZoomPressed = this.Preferences.IsNotificationsOn();
	}
	
	void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.WeaponEvents.__UnRegisterLocalPlayerWeaponListner(this.__PlayerWeaponEquipped);
		this.MachineEvents.RemoveMachineCreatedListener(this.OnMachineBuilt);
		this.InputEvents.RemoveStateListener(this.__ZoomBlockedChanged);
	}
	
	[Svelto.IoC.Inject]
	internal AudioService WeaponEvents
	{
		get
		{
			return this.__weaponEvents;
		}
		set
		{
			this.__weaponEvents = value;
		}
	}
	
	[Svelto.IoC.Inject]
	internal MachineBuilder3 MachineEvents
	{
		get
		{
			return this.__machineEvents;
		}
		set
		{
			this.__machineEvents = value;
		}
	}
	
	[Svelto.IoC.Inject]
	internal AudioSettings Preferences
	{
		get
		{
			return this.__preferences;
		}
		set
		{
			this.__preferences = value;
		}
	}
	
	[Svelto.IoC.Inject]
	internal IBoolEventSource InputEvents
	{
		private get
		{
			return this.__inputEvents;
		}
		set
		{
			this.__inputEvents = value;
		}
	}
	
	private void __SetZoomTransparencyOffset(float offset)
	{
		this.__disabledTransparenceTransparency = offset;
	}
	
	public float GetSpeedFactor()
	{
		return this.__disabledTransparenceTransparency;
	}
	
	private bool IsZoomed()
	{
		return this.ZoomType == PlayerState.Zoomed;
	}
	
	public Type[] AcceptedNodes()
	{
		return  new Type[]
		{
			typeof(ZoomNode),
			typeof(MachineInputNode)
		};
	}
	
	public void Add(INode node)
	{
	    if (node is ZoomNode)
	    {
	        ZoomNode zoomNode = node as ZoomNode;

            if (zoomNode.ownerComponent.weaponOwnedByMe)
            {
                this.__LocalPlayerMachineID = zoomNode.ownerComponent.machineId;

                // Dictionary.Add throws if this node ID is already registered.
                this.__dictZoomNodesFromMachineID.Add(zoomNode.ID, zoomNode);

                WeaponSubCategory subCategory = zoomNode.subcategoryComponent.weaponSubCategory;

                if (!this.__dictZoomNodesFromSubcategory.ContainsKey(subCategory))
                {
                    this.__dictZoomNodesFromSubcategory.Add(subCategory, zoomNode);

                    // If the node's subcategory is already equipped, zoom permission and field of
                    // view are taken at once, covering an equip event that arrived before the
                    // node.
                    if (subCategory == this.__CrtEnumerative)
                    {
                        this.__bCanZoom = zoomNode.zoomComponent.canZoom;
                        this.__zoomScaler = zoomNode.zoomComponent.zoomedFov;
                    }
                }
            }
        }
        else
        {
            if (node is MachineInputNode)
            {
                MachineInputNode inputNode = node as MachineInputNode;

                // Each input node adds OnZoomInput once and Remove takes it off again, so Add and
                // Remove must be paired.
                inputNode.machineInput.zoomPressed.observers += this.OnZoomInput;
            }
        }
	}
	
	public void Remove(INode node)
	{
		if (node is ZoomNode)
		{
			ZoomNode zoomNode = node as ZoomNode;
			
			if (zoomNode.ownerComponent.weaponOwnedByMe)
			{
				this.__dictZoomNodesFromMachineID.Remove(zoomNode.ID);
				
				WeaponSubCategory subCategory = zoomNode.subcategoryComponent.weaponSubCategory;
				
				// Removes the subcategory entry only if it belongs to this node. Another owned weapon
				// of the same subcategory then takes its place.
				ZoomNode registeredNode;
				if (this.__dictZoomNodesFromSubcategory.TryGetValue(subCategory, out registeredNode) && registeredNode == zoomNode)
				{
					this.__dictZoomNodesFromSubcategory.Remove(subCategory);
					foreach (ZoomNode otherNode in this.__dictZoomNodesFromMachineID.Values)
					{
						if (otherNode.subcategoryComponent.weaponSubCategory == subCategory)
						{
							this.__dictZoomNodesFromSubcategory.Add(subCategory, otherNode);
							break;
						}
					}
				}
			}
		}
		else
		{
			if (node is MachineInputNode)
			{
				MachineInputNode inputNode = node as MachineInputNode;
				
				inputNode.machineInput.zoomPressed.observers -= this.OnZoomInput;
			}
		}
	}
	
	/// <summary>
	/// id is ignored; the latest flag from any source wins.
	/// </summary>
	private void __ZoomBlockedChanged(int id, bool isBlocked)
	{
		this.__zoomBlocked = isBlocked;
	}
	
	private void OnZoomInput(IMachineInputComponent input, int machineId)
	{
		if (machineId == this.__LocalPlayerMachineID)
		{
			bool wantsZoom = false;
			
			// While blocked, wantsZoom stays false, so input forces Normal. IsWeaponZoomed is not
			// called, so __wasZoomButtonDown keeps its value from before the block.
			if (!this.__zoomBlocked)
			{
				wantsZoom = this.IsWeaponZoomed(input.fire2);
			}
	
			PlayerState previousZoomType = this.ZoomType;
	
			// A zoom request on a weapon that cannot zoom leaves the state as it was.
			if (wantsZoom)
			{
				if (this.__bCanZoom)
				{
					this.ZoomType = PlayerState.Zoomed;
				}
			}
			else
			{
				this.ZoomType = PlayerState.Normal;
			}
	
			// The work runs only when the state changes. Listeners are called after ProcessFov so
			// they receive the new ratio.
			if (previousZoomType != this.ZoomType)
			{
				this.HideWeaponRenderers();
				this.ProcessFov();
				this.PostWeaponSwitchEvent();
				this.__WeaponZoomTypeUpdated(this.ZoomType, this.__zoomRatio);
			}
		}
	}
	
	/// <summary>
	/// In hold mode the result is simply fire2 &gt; 0. In toggle mode a new press (button up
	/// before, down now) returns the opposite of the current state, and any other input returns the
	/// current state. Example in toggle mode from Normal: a press gives Zoomed, holding and
	/// releasing keep it, and the next press gives Normal.
	/// </summary>
	private bool IsWeaponZoomed(float zoomInput)
	{
		bool isZoomed = zoomInput > 0f;
		
		if (this.__ZoomPressed)
		{
			if (!this.__wasZoomButtonDown && isZoomed)
			{
				isZoomed = (this.ZoomType == PlayerState.Normal);
			}
			else
			{
				isZoomed = (this.ZoomType == PlayerState.Zoomed);
			}
		}
	
		this.__wasZoomButtonDown = (zoomInput > 0f);
	
		return isZoomed;
	}
	
	private void HideWeaponRenderers()
	{
		int index;
	
		bool showWeapon;
	
		showWeapon = !this.IsZoomed();
	
		// Trail mesh renderers are moved into the renderer list once; weaponTrail is then cleared
		// so they are not added again.
		if (this.weaponTrail != null)
		{
			Xft.XWeaponTrail[] trails = this.weaponTrail;
		
			for (index = 0; index < trails.Length; ++index)
			{
				Xft.XWeaponTrail trail = trails[index];
				this.leaderWeaponRenderers.Add(trail.MMeshObj.GetComponent<Renderer>());
			}

			this.weaponTrail = null;
		}

		// Entries whose Unity object was destroyed compare equal to null and are removed. index--
		// makes the loop look again at that index, which now holds another entry.
		for (index = 0; index < this.leaderWeaponRenderers.Count; ++index)
		{
			if (this.leaderWeaponRenderers[index] != null)
			{
				this.leaderWeaponRenderers[index].enabled = showWeapon;
			}
			else
			{
				this.leaderWeaponRenderers.UnorderredRemoveAt(index--);
			}
		}
		
		for (index = 0; index < this.leaderWeaponUIWidgets.Count; ++index)
		{
			if (this.leaderWeaponUIWidgets[index] != null)
			{
				this.leaderWeaponUIWidgets[index].enabled = showWeapon;
			}
			else
			{
				this.leaderWeaponUIWidgets.UnorderredRemoveAt(index--);
			}
		}
		
		if (this.leaderFXScript != null)
		{
			this.leaderFXScript.leaderEffectsParticleSystem.enableEmission = showWeapon;
		}

		Dictionary<int, ZoomNode> zoomNodesInMachine = this.__dictZoomNodesFromMachineID;
		
		var enumerator = zoomNodesInMachine.GetEnumerator();
		while(enumerator.MoveNext())
		{
		    // Every owned zoom node gets the same zoomed flag.
		    enumerator.Current.Value.zoomComponent.isZoomed = this.IsZoomed();
		}
	}
	
	/// <summary>
	/// __cameras must already be filled by CacheCameras. Example: a default field of view of 60 and
	/// a zoomed one of 30 give ratio 60 / 30 = 2, and the second call stores 2 × 2 = 4 as the speed
	/// factor. Unzoomed, both are 1.
	/// </summary>
	private void ProcessFov()
	{
		float zoomCamFov = this.__defaultFovZoomCam1;
	
		if (this.IsZoomed())
		{
			zoomCamFov = this.__zoomScaler;
		}
	
		for (int cameraIndex = 0; cameraIndex < this.__cameras.Length; ++cameraIndex)
		{
            this.__cameras[cameraIndex].fieldOfView = zoomCamFov;
		}
	
		this.__zoomRatio = this.__defaultFovZoomCam1 / zoomCamFov;
	
		this.__SetZoomTransparencyOffset(this.__zoomRatio);

		this.__SetZoomTransparencyOffset(this.GetSpeedFactor() * this.GetSpeedFactor());
	}
	
	private void PostWeaponSwitchEvent()
	{
		if (this.ZoomType == PlayerState.Zoomed)
		{
			EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.WeaponZoomIn), EventAction.PlaySound);
		}
	    else
		{
			EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.WeaponZoomOut), EventAction.PlaySound);
		}
	}
	
	/// <summary>
	/// Runs for every built machine, local or not, and replaces the visual lists each time.
	/// </summary>
	private void OnMachineBuilt(GameObject machine, MachineInfo machineInfo, bool isLocal)
	{
		this.CollectLeaderWeaponVisuals(machine);
	}
	
	private void CollectLeaderWeaponVisuals(GameObject machine)
	{
		this.CacheCameras();
		
		// Includes inactive children. The weapon-trail lookup below does not pass true, so it
		// finds trails only on active objects.
		this.leaderWeaponRenderers = new Svelto.DataStructures.FasterList<UnityEngine.Renderer>(machine.GetComponentsInChildren<UnityEngine.Renderer>(true));
		
		this.leaderWeaponUIWidgets = new Svelto.DataStructures.FasterList<UIWidget>(machine.GetComponentsInChildren<UIWidget>(true));
		
		this.leaderFXScript = machine.GetComponentInChildren<PitLeaderFX>();

        if (machine.GetComponentsInChildren<Xft.XWeaponTrail>().Length > 0)
        {
            this.weaponTrail = machine.GetComponentsInChildren<Xft.XWeaponTrail>();
        }
	}
	
	private void CacheCameras()
	{
		if (null == this.__cameras)
		{
			// Runs once. GetComponentsInChildren also returns the main camera itself, and the
			// first camera found sets the unzoomed field of view.
			this.__cameras = Camera.main.gameObject.GetComponentsInChildren<UnityEngine.Camera>(true);
			
			this.__defaultFovZoomCam1 = this.__cameras[0].fieldOfView;
		}
	}
	
	private void __PlayerWeaponEquipped(int machineId, WeaponSubCategory subCategory)
	{
		if (machineId == this.__LocalPlayerMachineID)
		{
			this.__CrtEnumerative = subCategory;
			
			// When already zoomed and the new weapon has a different zoomed field of view, the
			// change applies at once. An unknown subcategory disables zoom until Add registers a
			// node for it.
			if (this.__dictZoomNodesFromSubcategory.ContainsKey(subCategory))
			{
				float previousZoomedFov = this.__zoomScaler;
									
				this.__bCanZoom = this.__dictZoomNodesFromSubcategory[subCategory].zoomComponent.canZoom;

				this.__zoomScaler = this.__dictZoomNodesFromSubcategory[subCategory].zoomComponent.zoomedFov;

				if (this.ZoomType == PlayerState.Zoomed && previousZoomedFov != this.__zoomScaler && this.__bCanZoom)
				{
					this.ProcessFov();
					
					this.__WeaponZoomTypeUpdated(this.ZoomType, this.__zoomRatio);
					
					this.PostWeaponSwitchEvent();
				}
			}
			else
			{
				this.__bCanZoom = false;
			}
		}
	}
	
	private static void __NoZoomListener(PlayerState zoomType, float zoomRatio)
	{
		
	}
}
