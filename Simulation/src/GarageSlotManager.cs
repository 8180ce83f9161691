/*
 * Keeps per-garage-slot state taken from slot updates, cube events and robot saves, and queries a
 * slot-load service for the remote version number. A slot update stores the loaded flag, the slot
 * id and the local version, and marks the slot empty if it has zero cubes. A cube event also marks
 * the slot empty. The remote check runs only once a slot is both loaded and empty, and then clears
 * both flags. A robot save always raises the slot-changed event, either with one more than the
 * larger of the local and remote versions, or with 1 on failure.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class GarageSlotManager : IDependencyAware
{
	/// <summary>
	/// Set to true by a slot update and cleared after a remote check; together with the empty flag,
	/// it gates RequestRemotePlayerInfo.
	/// </summary>
	private Dictionary<uint, bool> slotNumberIsLoadedMap = new Dictionary<uint, bool>();
	private Dictionary<uint, bool> slotNumberIsEmptyMap = new Dictionary<uint, bool>();
	private Dictionary<uint, UniqueSlotIdentifier> slotNumberToUniqueSlotIdentifier = new Dictionary<uint, UniqueSlotIdentifier>();
	/// <summary>
	/// Keyed by the unique slot identifier, not the slot number; it holds the remote thumbnail
	/// version last reported for that id.
	/// </summary>
	private Dictionary<UniqueSlotIdentifier, uint> slotNumberToVersionNbrMap = new Dictionary<UniqueSlotIdentifier, uint>();
	/// <summary>
	/// Starts as an empty delegate, so raising the event needs no null check even when nothing is
	/// listening.
	/// </summary>
	private Action<UniqueSlotIdentifier, uint, uint> onSlotChanged = delegate { };

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddSlotChangedListener(Action<UniqueSlotIdentifier, uint, uint> value)
	{
		onSlotChanged += value;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveSlotChangedListener(Action<UniqueSlotIdentifier, uint, uint> value)
	{
		onSlotChanged -= value;
	}

	void IDependencyAware.OnDependenciesInjected()
	{
		GarageSlotService.AddSlotUpdatedListener(delegate (GarageSlotDependency param)
		{
			// A non-zero count leaves any existing empty flag as it was rather than setting it to
			// false.
			if (param.numberCubes == 0)
			{
				slotNumberIsEmptyMap[param.garageSlot] = true;
			}

			slotNumberIsLoadedMap[param.garageSlot] = true;
			slotNumberToUniqueSlotIdentifier[param.garageSlot] = new UniqueSlotIdentifier(param.uniqueSlotId);
			slotNumberToVersionNbrMap[param.uniqueSlotId] = param.remoteThumbnailVersionNumber;

			// Both this listener and the cube listener end by trying the check, so whichever of
			// the two flags arrives second is the one that triggers the remote request.
			RequestRemotePlayerInfo(param.garageSlot);
		});

		ThumbnailService.AddCubeListener(delegate (uint garageSlot)
		{
			slotNumberIsEmptyMap[garageSlot] = true;
			RequestRemotePlayerInfo(garageSlot);
		});

		SlotSyncService.AddRobotSavedListener(OnRobotSaved);
	}

	[Inject]
	internal GarageController GarageSlotService
	{
		private get; set;
	}

	[Inject]
	internal can CubeAccess
	{
		private get; set;
	}

	[Inject]
	internal CubeLoader ThumbnailService
	{
		private get; set;
	}

	[Inject]
	internal GarageScreen SlotStorage
	{
		private get; set;
	}

	[Inject]
	internal IServiceRequestFactory ServiceRequestFactory
	{
		private get; set;
	}

	[Inject]
	internal RobotValidationController SlotSyncService
	{
		private get; set;
	}

	public void CheckSlotIsNewer(UniqueSlotIdentifier playerSlotID, Action<UniqueSlotIdentifier, bool> completionCallback)
	{
		LoadSlotRequestInput request = new LoadSlotRequestInput();
		request.slotId = playerSlotID;

		ILoadSlotRequest getRemoteVersionSlotVersionNumberServiceRequest = ServiceRequestFactory.Create<ILoadSlotRequest, LoadSlotRequestInput>(request);

		uint localVersionNumber = 0;

		// An id never reported by a slot update answers false at once; the request is created but
		// never executed.
		if (slotNumberToVersionNbrMap.ContainsKey(playerSlotID))
		{
			localVersionNumber = slotNumberToVersionNbrMap[playerSlotID];
		}else
		{
			completionCallback(playerSlotID, false);
			return;
		}

		getRemoteVersionSlotVersionNumberServiceRequest.SetAnswer(new ServiceAnswer<uint>(delegate (uint remoteVersionNumber)
		{
			// True only when the server holds an older version than the one kept here; the failure
			// callback reports "not newer".
			if (remoteVersionNumber < localVersionNumber)
			{
				completionCallback(playerSlotID, true);
			}
			else
			{
				completionCallback(playerSlotID, false);
			}
		}, delegate (ServiceBehaviour behaviour)
		{
			completionCallback(playerSlotID, false);
		}));
		getRemoteVersionSlotVersionNumberServiceRequest.Execute();
	}

	private void RequestRemotePlayerInfo(uint garageSlot)
	{
		// The request goes out only when both flags exist and are both true for this slot.
		if (!slotNumberIsEmptyMap.ContainsKey(garageSlot) || !slotNumberIsLoadedMap.ContainsKey(garageSlot))
		{
			return;
		}

		if (!slotNumberIsEmptyMap[garageSlot] || !slotNumberIsLoadedMap[garageSlot])
		{
			return;
		}

		UniqueSlotIdentifier uniqueSlot = slotNumberToUniqueSlotIdentifier[garageSlot];

		LoadSlotRequestInput request = new LoadSlotRequestInput();
		request.slotId = new UniqueSlotIdentifier(uniqueSlot);
		ILoadSlotRequest getNumberOfCubes = ServiceRequestFactory.Create<ILoadSlotRequest, LoadSlotRequestInput>(request);
		uint localVersionNumber = slotNumberToVersionNbrMap[uniqueSlot];

		getNumberOfCubes.SetAnswer(new ServiceAnswer<uint>(delegate (uint remoteVersionNumber)
		{
			// Example: with a local version of 5, a remote version of 3 or 0 raises the event
			// carrying 5, while a remote version of 5 or 7 raises nothing; a failed request raises
			// the event with version 1.
			if (remoteVersionNumber == 0 || remoteVersionNumber < localVersionNumber)
			{
				onSlotChanged(request.slotId, garageSlot, localVersionNumber);
			}
		}, delegate (ServiceBehaviour behaviour)
		{
			onSlotChanged(request.slotId, garageSlot, 1);
		}));

		getNumberOfCubes.Execute();

		// Both flags are cleared once the request is sent, so another slot update plus another
		// empty mark are needed before this slot is checked again.
		slotNumberIsLoadedMap[garageSlot] = false;
		slotNumberIsEmptyMap[garageSlot] = false;
	}

	/// <summary>
	/// The dictionary indexer throws KeyNotFoundException if this slot number has never come
	/// through a slot update.
	/// </summary>
	private void OnRobotSaved(uint garageSlot)
	{
		// The local version is looked up under the saved slot's id, as the request uses.
		UniqueSlotIdentifier currentSlotId = slotNumberToUniqueSlotIdentifier[garageSlot];

		LoadSlotRequestInput request = new LoadSlotRequestInput();
		request.slotId = slotNumberToUniqueSlotIdentifier[garageSlot];
		ILoadSlotRequest versionRequest = ServiceRequestFactory.Create<ILoadSlotRequest, LoadSlotRequestInput>(request);

		// A missing local version counts as 0, so the new version is then the remote version plus
		// 1.
		uint currentVersionNumber = 0;
		if (slotNumberToVersionNbrMap.ContainsKey(currentSlotId))
		{
			currentVersionNumber = slotNumberToVersionNbrMap[currentSlotId];
		}

		versionRequest.SetAnswer(new ServiceAnswer<uint>(delegate (uint remoteVersionNumber)
		{
			// Example: a local version of 4 and a remote version of 6 raise the event with 7.
			uint newestVersionNumber = currentVersionNumber > remoteVersionNumber ? currentVersionNumber : remoteVersionNumber;
			onSlotChanged(request.slotId, garageSlot, newestVersionNumber + 1);
		}, delegate (ServiceBehaviour behaviour)
		{
			onSlotChanged(request.slotId, garageSlot, 1);
		}));

		versionRequest.Execute();
	}
}
