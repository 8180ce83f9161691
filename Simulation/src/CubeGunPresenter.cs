/*
 * Keeps the gun view's remaining-cube counter in step with the inventory count of the selected
 * cube type. Selection changes, count changes for the selected type, switching to the cube
 * manipulator tool and attaching a view all route into one update method. That method writes only
 * after the inventory's changed listener has fired once and a view has been set.
 */
using Mothership;
using Svelto.Context;
using Svelto.IoC;

sealed class CubeGunPresenter : IDependencyAware, IWaitForFrameworkDestruction
{
    public CubeGunView gunView;

    bool _shouldUpdateView;
    bool _frameworkInitialized;

    [Inject]
    internal CubeInventory CubeInventory { private get; set; }

    [Inject]
    internal ICubeHolder CubeHolder { private get; set; }

    [Inject]
    internal EditingToolState PhaseSignal { get; private set; }

    public void OnDependenciesInjected()
    {
        // The flag is set whenever the inventory reports a change and is never cleared; until the
        // first report, every view update is skipped.
        CubeInventory.AddChangedListener(() => _frameworkInitialized = true);

        CubeHolder.OnCubeSelectedChanged += OnCubeSelectionChanged;
        CubeInventory.AddCountChangedListener(OnSingleCubeStateChanged);
        PhaseSignal.AddToolChangedListener(OnToolChanged);
    }

    public void OnFrameworkDestroyed()
    {
        CubeHolder.OnCubeSelectedChanged -= OnCubeSelectionChanged;
        CubeInventory.RemoveCountChangedListener(OnSingleCubeStateChanged);
    }

    void OnToolChanged(EditingToolState.EditingTool currentTool)
    {
        if (currentTool == EditingToolState.EditingTool.CubeManipulator)
        {
            SetViewCubeNumber(CubeHolder.selectedCubeID);
        }
    }

    public void SetGunView(CubeGunView gunView)
    {
        this.gunView = gunView;
        // The flag is set before the update, so this call itself writes the count if the inventory
        // has already reported a change.
        _shouldUpdateView = true;
        SetViewCubeNumber(CubeHolder.selectedCubeID);
    }

    void OnSingleCubeStateChanged(CubeTypeID id, uint total)
    {
        if (id == CubeHolder.selectedCubeID)
        {
            SetViewCubeNumber(id);
        }
    }

    void OnCubeSelectionChanged(CubeTypeID newSelectionID)
    {
        SetViewCubeNumber(newSelectionID);
    }

    void SetViewCubeNumber(CubeTypeID newSelectionID)
    {
        if (_frameworkInitialized && _shouldUpdateView)
        {
            uint cubeCount = CubeInventory.GetCount(newSelectionID);
            gunView.SetNumCubesLeft(cubeCount);
        }
    }
}
