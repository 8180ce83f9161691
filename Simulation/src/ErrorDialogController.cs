/*
 * Checks the robot being edited against several blocking conditions, driven by injected grid,
 * session, culling, weapon and badge trackers. CanProceed stops at the first failing check, shows
 * the matching error dialog through the info-screen presenter and returns false. GetBlockingReason
 * runs a partly different set of checks without showing anything and maps the result to an
 * ErrorKind. Two of the dialogs carry a delegate that removes the offending cubes through the
 * cube-world interactions. All injected properties must be set before any check runs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Svelto.IoC;

internal sealed partial class ErrorDialogController
{
	/// <summary>
	/// Starts as an empty delegate, so the field is never null even with no listeners.
	/// </summary>
	private Action<HintType> onHintChanged;

	private IWorldGrid worldGrid;

	private CubeSetEventSource cubeSetEventSource;

	private ICubeWorldInteractions cubeWorldInteractions;

	private InfoScreenPresenter infoScreenPresenter;

	private WeaponCountTracker weaponCountTracker;

	private LeagueBadgeTracker leagueBadgeTracker;

	private CubeCullingController cubeCullingController;

	public ErrorDialogController()
	{
		onHintChanged = delegate { };
	}

	/// <summary>
	/// Synchronized locks on the instance, so concurrent add and remove calls cannot lose each
	/// other's change to the multicast delegate.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddHintListener(Action<HintType> listener)
	{
		onHintChanged += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveHintListener(Action<HintType> listener)
	{
		onHintChanged -= listener;
	}

	/// <summary>
	/// Each injected property below only stores its dependency: it is set from outside and read
	/// only inside this class.
	/// </summary>
	[Inject]
	internal IWorldGrid NetworkStatus
	{
		private get
		{
			return worldGrid;
		}
		set
		{
			worldGrid = value;
		}
	}

	[Inject]
	internal CubeSetEventSource SessionState
	{
		private get
		{
			return cubeSetEventSource;
		}
		set
		{
			cubeSetEventSource = value;
		}
	}

	[Inject]
	internal ICubeWorldInteractions ItemApplier
	{
		private get
		{
			return cubeWorldInteractions;
		}
		set
		{
			cubeWorldInteractions = value;
		}
	}

	[Inject]
	internal InfoScreenPresenter ErrorDisplay
	{
		private get
		{
			return infoScreenPresenter;
		}
		set
		{
			infoScreenPresenter = value;
		}
	}

	[Inject]
	internal WeaponCountTracker UpdateStatus
	{
		private get
		{
			return weaponCountTracker;
		}
		set
		{
			weaponCountTracker = value;
		}
	}

	[Inject]
	internal LeagueBadgeTracker PlayerStatus
	{
		private get
		{
			return leagueBadgeTracker;
		}
		set
		{
			leagueBadgeTracker = value;
		}
	}

	[Inject]
	internal CubeCullingController PendingItems
	{
		private get
		{
			return cubeCullingController;
		}
		set
		{
			cubeCullingController = value;
		}
	}

	/// <summary>
	/// Order decides which single dialog appears. For example, an empty grid that also has hidden
	/// cubes shows only the empty-grid error. The weapon limit is checked last and only when every
	/// earlier check passes.
	/// </summary>
	public bool CanProceed()
	{
		if (NetworkStatus.GetLoadedChunkCount() == 0)
		{
			ShowEmptyGridError();
			return false;
		}
		if (SessionState.HasMultipleGroups())
		{
			ShowDisconnectedCubesError();
			return false;
		}
		if (PendingItems.HasHiddenCubes())
		{
			ShowHiddenCubesError();
			return false;
		}
		if (UpdateStatus.IsOverWeaponLimit())
		{
			ShowWeaponLimitError();
			return false;
		}
		return true;
	}

	/// <summary>
	/// Differs from CanProceed: it checks league badges, skips the weapon limit and shows no
	/// dialog. Badges are tested before groups, so a grid that has chunks, badges and several
	/// groups returns LeagueBadge, not Blocked.
	/// </summary>
	public ErrorKind GetBlockingReason()
	{
		if (NetworkStatus.GetLoadedChunkCount() == 0)
		{
			return ErrorKind.Blocked;
		}
		if (PlayerStatus.HasLeagueBadges())
		{
			return ErrorKind.LeagueBadge;
		}
		if (SessionState.HasMultipleGroups())
		{
			return ErrorKind.Blocked;
		}
		if (PendingItems.HasHiddenCubes())
		{
			return ErrorKind.Blocked;
		}
		return ErrorKind.None;
	}

	private void DiscardConnectedCubes()
	{
		IList<Cube> list = SessionState.GetConnectedCubes();
		RemoveCubes(list);
	}

	/// <summary>
	/// The culling controller's hidden-cube record is cleared only after every listed cube has gone
	/// through RemoveCubes.
	/// </summary>
	private void DiscardHiddenCubes()
	{
		IList<Cube> list = PendingItems.GetHiddenCubes();
		RemoveCubes(list);
		PendingItems.ClearHiddenCubes();
	}

	/// <summary>
	/// Removes cubes one by one in list order; an empty list removes nothing.
	/// </summary>
	private void RemoveCubes(IList<Cube> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			ItemApplier.RemoveCube(list[i]);
		}
	}

	/// <summary>
	/// Built without an accept label or delegate, unlike the two dialogs that discard cubes.
	/// </summary>
	private void ShowEmptyGridError()
	{
		GenericErrorData genericErrorData = new GenericErrorData(StringTableBase<StringTable>.Instance.GetString("RoboRemodel_Alert_NoBlueprintIsChosen.Title_ET001"), StringTableBase<StringTable>.Instance.GetString("RoboRemodel_Alert_NoBlueprintIsChosen.Description_ET001"), StringTableBase<StringTable>.Instance.GetString("ActivityLogErrors.UIHeader"), null);
		ErrorDisplay.ShowError(genericErrorData);
	}

	private void ShowDisconnectedCubesError()
	{
		// The delegate stored in the dialog data discards the session's connected cubes when the
		// dialog invokes it.
		GenericErrorData genericErrorData = new GenericErrorData(StringTableBase<StringTable>.Instance.GetString("RoboRemodel_Alert_BattleGridChangesAreNotSaved.Title_ET001"), StringTableBase<StringTable>.Instance.GetString("RoboRemodel_Alert_BattleGridChangesAreNotSaved.Description_ET001"), StringTableBase<StringTable>.Instance.GetString("ActivityLogErrors.UIHeader"), StringTableBase<StringTable>.Instance.GetString("RoboRemodel_Alert_BattleGridChangesAreNotSaved.AcceptButtonLabel_ET001"), delegate
		{
			DiscardConnectedCubes();
		}, null);
		ErrorDisplay.ShowError(genericErrorData);
	}

	private void ShowWeaponLimitError()
	{
		GenericErrorData genericErrorData = new GenericErrorData(StringTableBase<StringTable>.Instance.GetString("RoboRemodel_Alert_WeaponsGridChangesAreNotSaved.Title_ET001"), StringTableBase<StringTable>.Instance.GetString("RoboRemodel_Alert_WeaponsGridChangesAreNotSaved.Description_ET001"), StringTableBase<StringTable>.Instance.GetString("ActivityLogErrors.UIHeader"), null);
		ErrorDisplay.ShowError(genericErrorData);
	}

	private void ShowHiddenCubesError()
	{
		// The delegate stored here discards the hidden cubes and then clears their record.
		GenericErrorData genericErrorData = new GenericErrorData(StringTableBase<StringTable>.Instance.GetString("RoboRemodel_Alert_UnsavedAbilityPriorityAlert.Title_ET001"), StringTableBase<StringTable>.Instance.GetString("RoboRemodel_Alert_UnsavedAbilityPriorityAlert.Description_ET001"), StringTableBase<StringTable>.Instance.GetString("ActivityLogErrors.UIHeader"), StringTableBase<StringTable>.Instance.GetString("RoboRemodel_Alert_UnsavedAbilityPriorityAlert.AcceptButtonLabel_ET001"), delegate
		{
			DiscardHiddenCubes();
		}, null);
		ErrorDisplay.ShowError(genericErrorData);
	}
}
