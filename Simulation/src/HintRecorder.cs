/*
 * Turns player input, UI and game events into hint events so the hint controller can advance the
 * tutorial. When dependencies arrive, it subscribes a callback only for each hint type that is
 * active at that moment. Each callback raises its event, asks the controller whether that type is
 * now clear, and unsubscribes itself once it is. The input handlers raise events from the axes on
 * each call and remove this component from the entity context when none of the hint types they
 * serve remain.
 */
using Svelto.DataStructures;

internal sealed class HintRecorder : BaseCubeComponent, InputComponentBase, IDependencyAware, IHandleMouseWheel, IInputComponent, Svelto.ES.Legacy.IComponent
{       

    /// <summary>
    /// Always is raised at once with no listener. Every other subscription is skipped when its hint
    /// type is not active or its service was not injected, so a missing service leaves that hint
    /// without any trigger here.
    /// </summary>
    void IDependencyAware.OnDependenciesInjected()
    {
        // Always hints
        HintController.HandleEvent(HintType.Always);

        // Entering simulation
        if (HintController.HasActiveHintOfType(HintType.EnterSimulation) && WorldSwitchDispatcher != null)
        {
            // Queued with the switch dispatcher; the coroutine itself decides from IsWorldActive
            // whether the switch led into simulation.
            WorldSwitchDispatcher.OnWorldIsSwitching.Add(WaitForEnterSimulation());
        }

        // Return to workshop
        if (HintController.HasActiveHintOfType(HintType.ReturnToWorkshop) && WorldSwitchDispatcher != null)
        {
            WorldSwitchDispatcher.OnWorldIsSwitching.Add(WaitForReturnToWorkshop());
        }

        // Place any cube
        if (HintController.HasActiveHintOfType(HintType.PlaceAnyCube) && CubeInteractions != null)
        {
            CubeInteractions.AddEntityAddedListener(OnPlaceAnyCube);
        }

        // Delete any cube
        if (HintController.HasActiveHintOfType(HintType.DeleteAnyCube) && CubeInteractions != null)
        {
            CubeInteractions.AddEntityRemovedListener(OnDeleteAnyCube);
        }

        // Open cube selection
        if (HintController.HasActiveHintOfType(HintType.OpenCubeSelector) && CubeSelector != null)
        {
            CubeSelector.AddShowListener(OnOpenCubeSelector);
        }

        // Open Depot
        if (HintController.HasActiveHintOfType(HintType.OpenDepot) && Depot != null)
        {
            Depot.OnOpenedDepot(OnOpenDepot);
        }

        // Open Tech Tree
        if (HintController.HasActiveHintOfType(HintType.OpenTechTree) && TechTree != null)
        {
            TechTree.AddOnShown(OnOpenTechTree);
        }

        // Open Garage
        if (HintController.HasActiveHintOfType(HintType.OpenGarage) && Garage != null)
        {
            Garage.AddOnShown(OnOpenGarage);
        }

        // Purchase Cube
        if (HintController.HasActiveHintOfType(HintType.PurchaseCube) && PurchaseService != null)
        {
            PurchaseService.AddChangedListener(OnPurchaseCube);
        }

        // Select a cube which can rotate
        if (HintController.HasActiveHintOfType(HintType.SelectRotateableCube) && CubeHolder != null)
        {
            // Three handlers can share this one selection event; each filters and unsubscribes on
            // its own.
            CubeHolder.OnCubeSelectedChanged += OnSelectRotateableCube;
        }

        // Select a cube which can't rotate
        if (HintController.HasActiveHintOfType(HintType.SelectNonRotateableCube) && CubeHolder != null)
        {
            CubeHolder.OnCubeSelectedChanged += OnSelectNonRotateableCube;
        }

        // Select any cube
        if (HintController.HasActiveHintOfType(HintType.SelectACube) && CubeHolder != null)
        {
            CubeHolder.OnCubeSelectedChanged += OnSelectACube;
        }

        // Cause damage
        if (HintController.HasActiveHintOfType(HintType.CauseDamage) && DamageEvents != null)
        {
            DamageEvents.SubscribeEntitiesAddedFlagged(OnDamageCaused);
        }

        // Attempt to place cube with none left
        if (HintController.HasActiveHintOfType(HintType.AttemptPlaceCube_NoneLeft) && PlacementService != null)
        {
            PlacementService.AddOnCubePlaceAttemptFailed(OnCubeNoneLeft);
        }

        // Take damage
        if (HintController.HasActiveHintOfType(HintType.PlayerIsShot) && DamageEvents != null)
        {
            // CauseDamage and PlayerIsShot both listen to the same flagged-addition feed and
            // neither reads the player id, so one damage event can advance both hints.
            DamageEvents.SubscribeEntitiesAddedFlagged(OnPlayerShot);
        }

        // Open top bar
        if (HintController.HasActiveHintOfType(HintType.OpenTopBar) && TopBar != null)
        {
            TopBar.OnOpenTopBar(OnOpenTopBar);
        }

        // Close top bar
        if (HintController.HasActiveHintOfType(HintType.CloseTopBar) && TopBar != null)
        {
            TopBar.OnCloseTopBar(OnCloseTopBar);
        }

        // Enter build mode
        if (HintController.HasActiveHintOfType(HintType.EnterBuildMode))
        {
            // Every screen close is reported; OnEnterBuildMode keeps only the close that leaves no
            // screen active.
            ScreenManager.AddCloseListener(OnEnterBuildMode);
        }


        // Attempt to place a cube past the weapon category limit
        if (HintController.HasActiveHintOfType(HintType.AttemptPlaceCube_MaxWeaponCategories) && PlacementService != null)
        {
            PlacementService.AddAttemptedToPlaceCubePastCap(OnMaxWeaponCategories);
        }

        // Show or complete
        if (HintEvents != null)
        {
            // Forwards any hint type the dialog controller announces without checking whether such
            // a hint is active; nothing in this class removes this listener.
            HintEvents.AddHintListener(delegate (HintType hintType) {
                HintController.HandleEvent(hintType);
            });
        }
    }

    #region Input
    public void HandleCharacterInput(InputCharacterData inputData)
    {
        // Any non-zero axis value counts, whatever its sign or size, and one movement input
        // advances both the character and the machine move hints.
        if ((inputData[CharacterInputAxis.HORIZONTAL] != 0.0f)
            || (inputData[CharacterInputAxis.VERTICAL] != 0.0f))
        {
            HintController.HandleEvent(HintType.CharacterMove);
            HintController.HandleEvent(HintType.MachineMove);
        }
        if (inputData[CharacterInputAxis.JUMP] != 0.0f)
        {
            HintController.HandleEvent(HintType.CharacterJump);
        }
        if (inputData[CharacterInputAxis.CROUCH] != 0.0f)
        {
            HintController.HandleEvent(HintType.CharacterCrouch);
        }
        if ((inputData[CharacterInputAxis.MOUSE_X] != 0.0f)
            || (inputData[CharacterInputAxis.MOUSE_Y] != 0.0f))
        {
            HintController.HandleEvent(HintType.MoveMouseToLook);
        }

        // After raising events, the component keeps itself only while some hint of a
        // character-input or editing-input type is still in the list, active or not; RotateCube and
        // ShowCursorInBuildMode are among them, so hints raised from editing or wheel input also keep
        // this handler alive.
        if (HintController.hints == null) { return; }
        for (int i = 0; i < HintController.hints.Count; ++i)
        {
            Hint hint = HintController.hints[i];
            if (hint.IsOfType(HintType.CharacterMove))
            {
                return;
            }
            if (hint.IsOfType(HintType.MachineMove))
            {
                return;
            }
            if (hint.IsOfType(HintType.CharacterJump))
            {
                return;
            }
            if (hint.IsOfType(HintType.CharacterCrouch))
            {
                return;
            }
            if (hint.IsOfType(HintType.MoveMouseToLook))
            {
                return;
            }
            if (hint.IsOfType(HintType.RotateCube) || hint.IsOfType(HintType.ShowCursorInBuildMode))
            {
                return;
            }
        }
        // With none left, this component is removed from the context target; HandleEditingInput
        // does the same under a check of the same types, so neither handler removes it while the
        // other's hints remain.
        EntitySystemContext.Target.RemoveComponent(this);
    }

    public void HandleEditingInput(InputEditingData inputData)
    {
        // The two editing axes are read independently, so one call can raise both events.
        if (inputData[EditingInputAxis.MULTIPLIER_AND_TOGGLE_CURSOR] != 0.0f)
        {
            HintController.HandleEvent(HintType.ShowCursorInBuildMode);
        }
        if (inputData[EditingInputAxis.ROTATE_CUBE] != 0.0f)
        {
            HintController.HandleEvent(HintType.RotateCube);
        }

        // The same types as in HandleCharacterInput keep the component here, so neither handler
        // removes it while the other's hints remain.
        for (int i = 0; i < HintController.hints.Count; i++)
        {
            Hint hint = HintController.hints[i];
            if (hint.IsOfType(HintType.ShowCursorInBuildMode) || hint.IsOfType(HintType.RotateCube)
                || hint.IsOfType(HintType.CharacterMove) || hint.IsOfType(HintType.MachineMove)
                || hint.IsOfType(HintType.CharacterJump) || hint.IsOfType(HintType.CharacterCrouch)
                || hint.IsOfType(HintType.MoveMouseToLook))
            {
                return;
            }
        }
        EntitySystemContext.Target.RemoveComponent(this);
    }

    public void HandleWheel(float value)
    {
        // Wheel movement in either direction counts as rotating a cube, the same event the
        // ROTATE_CUBE axis raises.
        if (value != 0.0f)
        {
            HintController.HandleEvent(HintType.RotateCube);
        }
    }
    #endregion Input

    #region Callbacks

    /// <summary>
    /// Each callback below keeps the same order: raise the event, then ask IsTypeClear, and
    /// unsubscribe only when no hint of that type is left. The check must come after the event so
    /// it sees the state this event produced; otherwise the listener could stay one event too long.
    /// </summary>
    public void OnCubeNoneLeft(CubeTypeID _)
    {
        HintController.HandleEvent(HintType.AttemptPlaceCube_NoneLeft);
        if (HintController.IsTypeClear(HintType.AttemptPlaceCube_NoneLeft))
        {
            PlacementService.RemoveOnCubePlaceAttemptFailed(OnCubeNoneLeft);
        }
    }

    public void OnDeleteAnyCube(Cube cube)
    {
        HintController.HandleEvent(HintType.DeleteAnyCube);
        if (HintController.IsTypeClear(HintType.DeleteAnyCube))
        {
            CubeInteractions.RemoveEntityRemovedListener(OnDeleteAnyCube);
        }
    }

    public void OnPlaceAnyCube(Cube cube)
    {
        HintController.HandleEvent(HintType.PlaceAnyCube);
        if (HintController.IsTypeClear(HintType.PlaceAnyCube))
        {
            CubeInteractions.RemoveEntityAddedListener(OnPlaceAnyCube);
        }
    }

    public void OnDamageCaused(int playerID, FasterList<Cube> cubesThatKilled, bool isSelfKilled)
    {
        HintController.HandleEvent(HintType.CauseDamage);
        if (HintController.IsTypeClear(HintType.CauseDamage))
        {
            DamageEvents.UnsubscribeEntitiesAddedFlagged(OnDamageCaused);
        }
    }

    public void OnCloseTopBar()
    {
        HintController.HandleEvent(HintType.CloseTopBar);
        if (HintController.IsTypeClear(HintType.CloseTopBar))
        {
            TopBar.RemoveOnCloseTopBar(OnCloseTopBar);
        }
    }

    public void OnEnterBuildMode()
    {
        // Build mode is taken to mean that no GUI screen is open, so closing one screen while
        // another stays active is ignored and the listener stays.
        if (ScreenManager.GetActiveScreen() != GuiScreens.None){ return; }
        HintController.HandleEvent(HintType.EnterBuildMode);
        if (HintController.IsTypeClear(HintType.EnterBuildMode))
        {
            ScreenManager.RemoveCloseListener(OnEnterBuildMode);
        }
    }


    public void OnPlayerShot(int ID, FasterList<Cube> cubesThatKilled, bool isSelfKilled)
    {
        HintController.HandleEvent(HintType.PlayerIsShot);
        if (HintController.IsTypeClear(HintType.PlayerIsShot))
        {
            DamageEvents.UnsubscribeEntitiesAddedFlagged(OnPlayerShot);
        }
    }

    public void OnPurchaseCube()
    {
        HintController.HandleEvent(HintType.PurchaseCube);
        if (HintController.IsTypeClear(HintType.PurchaseCube))
        {
            PurchaseService.RemoveChangedListener(OnPurchaseCube);
        }
    }

    /// <summary>
    /// Fires on every selection change, including selections that the two rotate-filtered handlers
    /// ignore.
    /// </summary>
    public void OnSelectACube( CubeTypeID cubeTypeID)
    {
        HintController.HandleEvent(HintType.SelectACube);
        if (HintController.IsTypeClear(HintType.SelectACube))
        {
            CubeHolder.OnCubeSelectedChanged -= OnSelectACube;
        }
    }

    public void OnSelectNonRotateableCube(CubeTypeID cubeTypeID)
    {
        // Looks up the catalog entry for the newly selected type; selecting a rotatable cube
        // returns without touching the hint, so this listener stays subscribed.
        PersistentCubeData _cubeData = CubeCatalog.CubeTypeDataOf(cubeTypeID).cubeData;
        if (!_cubeData.canRotate)
        {
            HintController.HandleEvent(HintType.SelectNonRotateableCube);

            if (HintController.IsTypeClear(HintType.SelectNonRotateableCube))
            {
                CubeHolder.OnCubeSelectedChanged -= OnSelectNonRotateableCube;
            }
        }
    }
    
    public void OnSelectRotateableCube(CubeTypeID cubeTypeID)
    {
        // Mirror of the handler above: only rotatable selections count.
        PersistentCubeData _cubeData = CubeCatalog.CubeTypeDataOf(cubeTypeID).cubeData;
        if (_cubeData.canRotate)
        {
            HintController.HandleEvent(HintType.SelectRotateableCube);

            if (HintController.IsTypeClear(HintType.SelectRotateableCube))
            {
                CubeHolder.OnCubeSelectedChanged -= OnSelectRotateableCube;
            }
        }
    }

    public void OnOpenDepot()
    {
        HintController.HandleEvent(HintType.OpenDepot);

        if (HintController.IsTypeClear(HintType.OpenDepot))
        {
            Depot.RemoveOnOpenedDepot(OnOpenDepot);
        }
    }

    public void OnOpenCubeSelector()
    {
        HintController.HandleEvent(HintType.OpenCubeSelector);

        if (HintController.IsTypeClear(HintType.OpenCubeSelector))
        {
            CubeSelector.RemoveShowListener(OnOpenCubeSelector);
        }
    }

    public void OnOpenGarage()
    {
        HintController.HandleEvent(HintType.OpenGarage);

        if (HintController.IsTypeClear(HintType.OpenGarage))
        {
            Garage.RemoveOnShown(OnOpenGarage);
        }
    }

    /// <summary>
    /// Raises SelfShown once for each active hint that waits on it, either to finish or to pause,
    /// and passes the received value on; two such hints mean two calls.
    /// </summary>
    public void OnSelfShown(int _)
    {
        foreach (Hint hint in HintController.hints)
        {
            if (hint.IsActive)
            {
                if (hint.DisplayUntilEvent == HintType.SelfShown
                    || hint.PauseAfterEvent == HintType.SelfShown)
                {
                    HintController.HandleEvent(HintType.SelfShown, _);                    
                }
            }
        }
    }

    public void OnOpenTechTree()
    {
        HintController.HandleEvent(HintType.OpenTechTree);

        if (HintController.IsTypeClear(HintType.OpenTechTree))
        {
            TechTree.RemoveOnShown(OnOpenTechTree);
        }
    }

    public void OnOpenTopBar()
    {
        HintController.HandleEvent(HintType.OpenTopBar);

        if (HintController.IsTypeClear(HintType.OpenTopBar))
        {
            TopBar.RemoveOnOpenTopBar(OnOpenTopBar);
        }
    }
    #endregion Callbacks

    #region Callbacks
    /// <summary>
    /// Reads IsWorldActive once when the coroutine runs, raises EnterSimulation only if the world
    /// is active at that moment, and finishes after a single yield.
    /// </summary>
    public System.Collections.IEnumerator WaitForEnterSimulation()
    {
        if (WorldSwitcher.IsWorldActive)
        {
            HintController.HandleEvent(HintType.EnterSimulation);
        }
        yield return null;
    }

    /// <summary>
    /// Opposite check to WaitForEnterSimulation: the event is raised only when the world is not
    /// active.
    /// </summary>
    public System.Collections.IEnumerator WaitForReturnToWorkshop()
    {
        if (!WorldSwitcher.IsWorldActive)
        {
            HintController.HandleEvent(HintType.ReturnToWorkshop);
        }
        yield return null;
    }

    public void OnMaxWeaponCategories()
    {
        HintController.HandleEvent(HintType.AttemptPlaceCube_MaxWeaponCategories);
        if (HintController.IsTypeClear(HintType.AttemptPlaceCube_MaxWeaponCategories))
        {
            PlacementService.RemoveAttemptedToPlaceCubePastCap(OnMaxWeaponCategories);
        }
    }

    #endregion Callbacks

    /// <summary>
    /// OnDependenciesInjected reads these services. HintController and ScreenManager are used there
    /// without a null check, so they must be present. For the other services, absence only disables
    /// their hint.
    /// </summary>
    [Svelto.IoC.Inject]
    public Svelto.DataStructures.WeakReference<Svelto.ES.Legacy.IEntitySystemContext> EntitySystemContext { private get; set; }
    [Svelto.IoC.Inject]
    public PlacementService PlacementService { private get; set; }
    [Svelto.IoC.Inject]
    public HintController HintController { private get; set; }
    [Svelto.IoC.Inject]
    public IDispatchWorldSwitching WorldSwitchDispatcher { private get; set; }
    [Svelto.IoC.Inject]
    public BuildModeScreen2 CubeSelector { private get; set; }
    [Svelto.IoC.Inject]
    public InventoryScreen Depot { private get; set; }
    [Svelto.IoC.Inject]
    public TechTreeScreen TechTree { private get; set; }
    [Svelto.IoC.Inject]
    public GarageScreen Garage { private get; set; }
    [Svelto.IoC.Inject]
    public ICubeHolder CubeHolder { private get; set; }
    [Svelto.IoC.Inject]
    public ICubeCatalog CubeCatalog { private get; set; }
    [Svelto.IoC.Inject]
    public ICubeWorldInteractions CubeInteractions { private get; set; }
    [Svelto.IoC.Inject]
    public EntityEventHub DamageEvents { private get; set; }
    [Svelto.IoC.Inject]
    public TargetHierarchyMap PlayerUi { private get; set; }
    [Svelto.IoC.Inject]
    public BoardService GameRules { private get; set; }
    [Svelto.IoC.Inject]
    public TargetRegistry LevelService { private get; set; }
    [Svelto.IoC.Inject]
    public PlayerLevelService CubeEditor { private get; set; }
    [Svelto.IoC.Inject]
    public CubeCatalog ToolSelector { private get; set; }
    [Svelto.IoC.Inject]
    public GameStateProvider TopBar { private get; set; }
    [Svelto.IoC.Inject]
    public ErrorDialogController HintEvents { private get; set; }
    [Svelto.IoC.Inject]
    public GuiScreenManager ScreenManager { private get; set; }
    [Svelto.IoC.Inject]
    public CubeCartInventory PurchaseService { private get; set; }
}
