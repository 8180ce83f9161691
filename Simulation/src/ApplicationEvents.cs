using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
/// The machines loaded for the players of a battle, found by player name or, once spawned, by the
/// machine id the spawn gives them (MachineViewContext.activeIndex): each player's
/// machine and the defender machine that may stand beside it. Listeners hear each machine that
/// comes in (the loading screens count them, the weapon switcher reloads the weapon order).
/// </summary>
internal sealed class ApplicationEvents
{
	private readonly Dictionary<string, MachineViewContext> machinesByName = new Dictionary<string, MachineViewContext>();

	private readonly Dictionary<string, MachineViewContext> defendersByName = new Dictionary<string, MachineViewContext>();

	private Action onMachineLoaded = delegate()
	{
	};

	private Action onWeaponOrderChanged = delegate()
	{
	};

	/// <summary>
	/// Stores a player's machine (and its defender machine, which may be null), replacing the one
	/// stored before, and tells the listeners.
	/// </summary>
	public void AddMachine(int playerId, string playerName, MachineViewContext machine, MachineViewContext defender)
	{
		machinesByName[playerName] = machine;
		if (defender != null)
		{
			defendersByName[playerName] = defender;
		}
		onWeaponOrderChanged();
		onMachineLoaded();
	}

	/// <summary>
	/// Null when no machine is stored for the player.
	/// </summary>
	public MachineViewContext GetMachineView(string playerName)
	{
		MachineViewContext machine;
		machinesByName.TryGetValue(playerName, out machine);
		return machine;
	}

	public MachineViewContext GetMachineView(int machineId)
	{
		foreach (MachineViewContext machine in machinesByName.Values)
		{
			if (machine.activeIndex == machineId)
			{
				return machine;
			}
		}
		return null;
	}

	public MachineViewContext GetPlayer(int playerId)
	{
		return GetMachineView(playerId);
	}

	/// <summary>
	/// The player's defender machine; null when it has none.
	/// </summary>
	public MachineViewContext GetDefenderMachineView(string playerName)
	{
		MachineViewContext defender;
		defendersByName.TryGetValue(playerName, out defender);
		return defender;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddListener(Action listener)
	{
		onMachineLoaded += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveListener(Action listener)
	{
		onMachineLoaded -= listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void Subscribe(Action listener)
	{
		onWeaponOrderChanged += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void Unsubscribe(Action listener)
	{
		onWeaponOrderChanged -= listener;
	}
}
