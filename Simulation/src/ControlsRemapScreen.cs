using System;
using System.Collections.Generic;

using UnityEngine;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES.Legacy;
using Svelto.Ticker;

// Token: 0x02002472 RID: 9330
internal sealed class ControlsRemapScreen : IGuiScreen, IWaitForFrameworkInitialization, IComponent, ITickable
{
	// Token: 0x060113F5 RID: 70645 RVA: 0x0054765C File Offset: 0x00545A5C
	public ControlsRemapScreen()
	{
		// Empty delegate so the change listeners can be invoked without a null check.
		this.mRunWhenCatalogLoaded = delegate()
		{
		};
	}

	public void AddChangeListener(Action listener)
	{
		this.mRunWhenCatalogLoaded += listener;
	}

	public void RemoveChangeListener(Action listener)
	{
		this.mRunWhenCatalogLoaded -= listener;
	}

	// Token: 0x060113F7 RID: 70647 RVA: 0x0023CEDB File Offset: 0x0023B2DB
	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		// Mapper and service are created only after framework initialization; screen methods used
		// earlier would see them null.
		this.mInputMapper = new InputMapPersistence();
		this.mInputRemapService = new InputMappingProvider();
		this.mInputMapper.LoadDefaults();
	}

	public GuiScreens GetScreenType()
	{
		return GuiScreens.ControlsScreen;
	}

	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.OffScreen;
	}

	public ShortCutMode GetShortCutMode()
	{
		return ShortCutMode.OnlyEsc;
	}

	public bool IsBackgroundEnabled()
	{
		return true;
	}

	public bool IsModal()
	{
		return false;
	}

	// Token: 0x060113FF RID: 70655 RVA: 0x0023CF15 File Offset: 0x0023B315
	public void EnableBackground(bool maximum)
	{
	}

	// Token: 0x06011401 RID: 70657 RVA: 0x0054767F File Offset: 0x00545A7F
	public ScreenResult GetNavigationConfig()
	{
		// The third callback restores defaults: reinitialize the mapper, persist the bindings,
		// then redraw.
		this.Screen.Show(new Action<int, int, InputAssignmentButton.InputType>(this.HandleBindingButtonPressed), new Action<int, int, InputAssignmentButton.InputType, string>(this.HandleBindingPressAnyKeyReceived), new Action(delegate()
		{
			this.mInputMapper.Initialize();
			this.mInputMapper.SaveBindings();
			this.Bind();
		}));
		// Change listeners are notified each time the screen is shown.
		this.mRunWhenCatalogLoaded();
		this.ResetRecording();
		// Listeners are added on show and removed in Hide; the same bound method must be passed so
		// removal matches.
		PlayerInput.GetInstance().AddControllerConnectedListener(new Action(this.OnControlsChange));
		PlayerInput.GetInstance().AddControllerDisconnectedListener(new Action(this.OnControllerDisconnected));
		return ScreenResult.OpenScreen;
	}

	// Token: 0x06011402 RID: 70658 RVA: 0x005476A4 File Offset: 0x00545AA4
	public bool Hide()
	{
		PlayerInput.GetInstance().RemoveControllerConnectedListener(new Action(this.OnControlsChange));
		PlayerInput.GetInstance().RemoveControllerDisconnectedListener(new Action(this.OnControllerDisconnected));
		this.Screen.Hide();
		// Bindings are cleared whenever the screen closes.
		this.mInputMapper.ClearBindings();
		return true;
	}

	// Token: 0x06011403 RID: 70659 RVA: 0x005476DA File Offset: 0x00545ADA
	public bool IsActive()
	{
		return !(this.Screen == null) && this.Screen.IsActive();
	}

	// Token: 0x06011404 RID: 70660 RVA: 0x005476FB File Offset: 0x00545AFB
	private void OnControlsChange()
	{
		// A controller change aborts any rebind in progress, since the polled device set has
		// changed, then redraws.
		this.FinishRecord();
		this.Bind();
	}

	private void OnControllerDisconnected()
	{
		this.FinishRecord();
		this.Bind();
	}

	private void ResetRecording()
	{
		// -1 marks that no action is being recorded.
		this.mRecordingActionRef = -1;
		this.mRecordingActionElementIdentifier = -1;
		this.mShowingPressAnyKey = false;
		this.Screen.SetPressAnyKeyDialogActive(false);
		this.Bind();
	}

	// Token: 0x06011406 RID: 70662 RVA: 0x00547724 File Offset: 0x00545B24
	private void Bind()
	{
		// The maps are fetched again on every redraw, so indexes captured before a Bind refer to
		// the old maps.
		this.mButtonActionMaps = this.mInputRemapService.GetButtonActionsAsColated();
		FasterList<string> gameKeyActions = this.mInputRemapService.GetMouseButtonNames();
		FasterList<string> gamePadKeyActions = this.mInputRemapService.GetJoystickButtonNames();
		FasterList<string> forceGamePadKeyActions = this.mInputRemapService.GetJoystickAxisNames();
		FasterList<string> axisKeyActions = this.mInputRemapService.GetMouseAxisNames();
		this.Screen.Populate(this.mButtonActionMaps, gameKeyActions, forceGamePadKeyActions, gamePadKeyActions, axisKeyActions);
	}

	// Token: 0x06011407 RID: 70663 RVA: 0x005477A0 File Offset: 0x00545BA0
	private void HandleBindingButtonPressed(int groupId, int elementIdentifier, InputAssignmentButton.InputType inputType)
	{
		// Ignores clicks while a key is being awaited, so only one rebind runs at a time.
		if (this.mShowingPressAnyKey)
		{
			return;
		}
		ButtonReassignData reassignData = this.mButtonActionMaps[groupId].map[elementIdentifier];
		// Fixed bindings are left untouched.
		if (!reassignData.CanRebind())
		{
			return;
		}
		this.BeginRebind(groupId, elementIdentifier, inputType);
	}

	// Token: 0x06011408 RID: 70664 RVA: 0x005477E0 File Offset: 0x00545BE0
	private void HandleBindingPressAnyKeyReceived(int groupId, int elementIdentifier, InputAssignmentButton.InputType inputType, string key)
	{
		// Existing element maps are dropped first so the action ends up with only the new key.
		this.mButtonActionMaps[groupId].map[elementIdentifier].RemoveElementMapsForAction();
		this.mButtonActionMaps[groupId].map[elementIdentifier].ReplaceOrCreateElementMap(key, InputMappingProvider.ToControllerType(inputType));
		this.Bind();
	}

	// Token: 0x06011409 RID: 70665 RVA: 0x0054782A File Offset: 0x00545C2A
	public void BeginRebind(int collectedActionArrayRef, int elementIdentifier, InputAssignmentButton.InputType inputType)
	{
		// A new poller per rebind, limited to the axis kind of the pressed button.
		this.mControlsPoller = new InputRemapPollerRewired(InputMappingProvider.ToControllerType(inputType));
		this.mRecordingActionRef = collectedActionArrayRef;
		this.mRecordingActionElementIdentifier = elementIdentifier;
		this.mShowingPressAnyKey = true;
		this.Screen.SetPressAnyKeyDialogActive(true);
	}

	// Token: 0x0601140B RID: 70667 RVA: 0x00547858 File Offset: 0x00545C58
	private void OnNewKeyReceived()
	{
		this.mButtonActionMaps[this.mRecordingActionRef].map[this.mRecordingActionElementIdentifier].RemoveElementMapsForAction();
		this.mButtonActionMaps[this.mRecordingActionRef].map[this.mRecordingActionElementIdentifier].ReplaceOrCreateElementMap(this.mControlsPoller);
		this.FinishRecord();
		this.Bind();
	}

	// Token: 0x0601140C RID: 70668 RVA: 0x005478C0 File Offset: 0x00545CC0
	private void FinishRecord()
	{
		this.mRecordingActionRef = -1;
		this.mRecordingActionElementIdentifier = -1;
		this.mShowingPressAnyKey = false;
		this.Screen.SetPressAnyKeyDialogActive(false);
	}

	// Token: 0x0601140E RID: 70670 RVA: 0x005478E4 File Offset: 0x00545CE4
	public void Tick(float dt)
	{
		// Polling only happens while the press-any-key prompt is open; otherwise mControlsPoller
		// may be null.
		if (!this.mShowingPressAnyKey)
		{
			return;
		}
		this.CheckForInputAction(dt);
	}

	// Token: 0x0601140F RID: 70671 RVA: 0x005478FC File Offset: 0x00545CFC
	private void CheckForInputAction(float dt)
	{
		if (this.mControlsPoller.PollControllerForAssignment())
		{
			this.OnNewKeyReceived();
		}
	}

	// Token: 0x04010449 RID: 66633
	public ControlsScreen Screen;

	// Token: 0x0401044A RID: 66634
	private bool mShowingPressAnyKey;

	// Token: 0x0401044B RID: 66635
	private Dictionary<int, ButtonActionMap> mButtonActionMaps = new Dictionary<int, ButtonActionMap>();

	// Token: 0x0401044C RID: 66636
	private int mRecordingActionRef = -1;

	// Token: 0x0401044D RID: 66637
	private int mRecordingActionElementIdentifier = -1;

	private IInputMapper mInputMapper;

	private InputMappingProvider mInputRemapService;

	// Token: 0x04010454 RID: 66644
	private Action mRunWhenCatalogLoaded;

	// Token: 0x04010456 RID: 66646
	private InputRemapPollerRewired mControlsPoller;
}
