/*
 * Keeps an on/off headlight per player and tells that player's listeners when it changes. A player
 * is registered when the local machine's index is selected or when any player registers. Each Tick
 * reads toggleLight from every stored control. For the local player it is a button that flips the
 * light on each new press. For other players it is the light state itself, applied only when it
 * differs. Listeners are attached by resolving a HeadLightSwitch's root object to a player id.
 */
using System;
using System.Collections.Generic;
using Simulation;
using Svelto.IoC;
using Svelto.Ticker;

internal sealed class HeadLightEngine : IDependencyAware, ITickable
{
	void IDependencyAware.OnDependenciesInjected()
	{
		this.PlayerSpawnEvents.AddIndexSelectedListener(delegate(int playerId)
		{
			this.localPlayerId = playerId;
			int targetId = this.TargetRegistry.GetStored(TargetType.Player, playerId);
			global::UnityEngine.GameObject gameObject = this.TargetLookup.GetTargetObject(TargetType.Player, targetId);
			MachineInputWrapper componentInChildren = gameObject.GetComponentInChildren<MachineInputWrapper>();
			this.RegisterMachine(playerId, componentInChildren);
		});
		this.MachineEvents.AddPlayerRegisteredListener(delegate(PlayerInfo info)
		{
			if (info.profile.inputWrappers != null)
			{
				// Only the first input wrapper is used. With no wrappers, no control is stored, so
				// Tick never updates that player's light and it stays on.
				this.RegisterMachine(info.playerId, info.profile.inputWrappers[0]);
			}
			else
			{
				this.RegisterMachine(info.playerId, null);
			}
		});
	}

	[Inject]
	public TargetHierarchyMap TargetRegistry { private get; set; }

	[Inject]
	public MachineBuilder3 PlayerSpawnEvents { private get; set; }

	[Inject]
	public EventBus MachineEvents { private get; set; }

	[Inject]
	public BoardService TargetLookup { private get; set; }

	private void RegisterMachine(int playerId, IMachineControl control)
	{
		if (control != null)
		{
			this.machineControls[playerId] = control;
		}
		// Registering again sets the light back to on and replaces the listener chain with a
		// no-op, so earlier listeners are dropped. The no-op means invoking the chain never meets
		// a null delegate. A null control keeps any control stored earlier.
		this.lightStates[playerId] = true;
		this.lightListeners[playerId] = delegate(bool isOn)
		{
		};
	}

	public void AddLightListener(HeadLightSwitch headLightSwitch, Action<bool> listener)
	{
		global::UnityEngine.GameObject gameObject = GameObjectUtils.GetRootObject(headLightSwitch.transform);
		int id = this.TargetLookup.GetID(TargetType.Player, gameObject);
		int playerId = this.TargetRegistry.GetValue(TargetType.Player, id);
		// The dictionary read throws KeyNotFoundException if the player has not been registered
		// yet.
		this.lightListeners[playerId] = (Action<bool>)Delegate.Combine(this.lightListeners[playerId], listener);
	}

	public void RemoveLightListener(HeadLightSwitch headLightSwitch, Action<bool> listener)
	{
		// Returns without doing anything when the lookup was never injected or the root object is
		// no longer a known player target.
		if (this.TargetLookup != null)
		{
			global::UnityEngine.GameObject gameObject = GameObjectUtils.GetRootObject(headLightSwitch.transform);
			if (this.TargetLookup.IsExisting(TargetType.Player, gameObject))
			{
				int id = this.TargetLookup.GetID(TargetType.Player, gameObject);
				int playerId = this.TargetRegistry.GetValue(TargetType.Player, id);
				this.lightListeners[playerId] = (Action<bool>)Delegate.Remove(this.lightListeners[playerId], listener);
			}
		}
	}

	public void Tick(float deltaTime)
	{
		foreach (KeyValuePair<int, IMachineControl> keyValuePair in this.machineControls)
		{
			if (keyValuePair.Key == this.localPlayerId)
			{
				this.UpdateLocalLight(keyValuePair.Value.toggleLight);
			}
			else
			{
				this.UpdateRemoteLight(keyValuePair.Key, keyValuePair.Value.toggleLight);
			}
		}
	}

	private void UpdateLocalLight(bool togglePressed)
	{
		// Flips only on the tick the press begins. toggleHeld blocks further flips until the
		// button is released, so a press held for five ticks flips once.
		if (togglePressed && !this.toggleHeld)
		{
			this.toggleHeld = true;
			this.lightStates[this.localPlayerId] = !this.lightStates[this.localPlayerId];
			this.lightListeners[this.localPlayerId](this.lightStates[this.localPlayerId]);
		}
		if (!togglePressed)
		{
			this.toggleHeld = false;
		}
	}

	private void UpdateRemoteLight(int playerId, bool isOn)
	{
		// A listener fires only on a change, so a steady remote state does not call listeners
		// every tick.
		if (isOn != this.lightStates[playerId])
		{
			this.lightStates[playerId] = isOn;
			this.lightListeners[playerId](isOn);
		}
	}

	public bool GetLightState(int playerId)
	{
		// Throws KeyNotFoundException for a player that was never registered.
		return this.lightStates[playerId];
	}

	private Dictionary<int, bool> lightStates = new Dictionary<int, bool>();

	private Dictionary<int, IMachineControl> machineControls = new Dictionary<int, IMachineControl>();

	private Dictionary<int, Action<bool>> lightListeners = new Dictionary<int, Action<bool>>();

	private int localPlayerId;

	private bool toggleHeld;
}
