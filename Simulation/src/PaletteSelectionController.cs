using System;
using Fabric;
using Mothership;
using Svelto.Context;
using Svelto.ServiceLayer;
using Svelto.ES.Legacy;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Chooses the paint colour from a server-supplied palette, four slots for free players and sixteen
/// during a premium session, and keeps CubeHolder and the paint tool view in step.
/// </summary>
sealed class PaletteSelectionController : BaseCubeComponent, IDependencyAware, IInputComponent, IWaitForFrameworkInitialization, IComponent
{
    bool _premium;
    ColorPaletteData _palette;
    ServiceBehaviour _exception;

    [Inject] public ICubeHolder CubeHolder { private get; set; }
    [Inject] public BonusModifierService Ticker { private get; set; }
    [Inject] public IServiceRequestFactory ServiceRequestFactory { private get; set; }
    [Inject] public IUndoHistory UndoHistory { private get; set; }
    [Inject] public EditingToolState ModeState { private get; set; }
    [Inject] public PaintFillController InputBlocker { private get; set; }

    event Action<int> OnPaletteIdChanged = delegate {};
    event Action<int> OnPaletteReselected = delegate {};

    public void AddPaletteChangedListener(Action<int> observer) { OnPaletteIdChanged += observer; }
    public void RemovePaletteChangedListener(Action<int> observer) { OnPaletteIdChanged -= observer; }

    public void AddReselectListener(Action<int> observer) { OnPaletteReselected += observer; }
    public void RemoveReselectListener(Action<int> observer) { OnPaletteReselected -= observer; }

    public void OnDependenciesInjected()
    {
        Ticker.RegisterOnPremiumMembershipStart(OnSessionStartedHandler);
        Ticker.RegisterOnPremiumMembershipTimesup(OnSessionEndedHandler);
        CubeHolder.OnPaletteIdChanged += OnPaletteIdChangedHandler;

        // The palette is requested here so the answer can arrive before OnFrameworkInitialized
        // reads _palette or _exception.
        GetPlayersPaintJobFromServer();
    }

    public void OnFrameworkInitialized()
    {
        // A failed palette request is reported once and cleared, and the palette setup below is
        // skipped.
        if(_exception != null)
        {
            Debug.LogException(_exception.exceptionThrown != null ? _exception.exceptionThrown : new Exception("Unknown Error"));
            ErrorWindow.ShowStandardErrorWindow(_exception);
            _exception = null;
            return;
        }
        // Every start resets the selection to slot 0, so a previous palette id is not carried
        // over.
        CubeHolder.currentPaletteId = 0;
        CubeHolder.currentColor = _palette[0];

        if(paintToolView != null)
        {
            paintToolView.SetCurrentPalette(_palette);
            OnPaletteIdChanged((int)CubeHolder.currentPaletteId);

            // Reapplies the colour after listeners ran, since OnPaletteIdChanged handlers may have
            // changed currentPaletteId.
            CubeHolder.currentColor = _palette[CubeHolder.currentPaletteId];
            paintToolView.SetCurrentColor(CubeHolder.currentPaletteId);
        }
    }

    void OnSessionStartedHandler(TimeSpan duration)
    {
        _premium = true;
        SetPremiumText();
    }

    void OnSessionEndedHandler()
    {
        _premium = false;
        SetPremiumText();
    }

    /// <summary>
    /// Reacts to palette changes made through CubeHolder, so the view and listeners follow changes
    /// that did not come from this input.
    /// </summary>
    void OnPaletteIdChangedHandler(byte paletteId)
    {
        CubeHolder.currentColor = _palette[paletteId];
        paintToolView.SetCurrentColor(paletteId);
        OnPaletteIdChanged((int)paletteId);
    }

    void SetPremiumText()
    {
        // The locked state is only pushed while the view is shown; SetActive2 applies it again
        // when the view opens.
        if(paintToolView.IsActive())
        {
            paintToolView.SetPremiumLocked(_premium);
        }
    }

    public void HandleEditingInput(InputEditingData input)
    {
        // Scrolling only cycles colours with the Paint tool selected, the display cube enabled and
        // no fill running; zero input is ignored.
        if(ModeState.GetCurrentTool() == EditingToolState.EditingTool.PaintApplicator
           && paintDisplayCubeInput.isActiveAndEnabled
           && !InputBlocker.IsBusy()
           && input[EditingInputAxis.ROTATE_CUBE] != 0)
        {
            UpdatePaletteIdWithInputData(input[EditingInputAxis.ROTATE_CUBE]);
        }
    }

    void UpdatePaletteIdWithInputData(float deltaY)
    {
        var currentPaletteID = (int)CubeHolder.currentPaletteId;
        // Negative scroll steps forward and positive scroll steps back; exactly zero keeps the id
        // but still goes through UpdatePaletteColor.
        if(deltaY < 0)
        {
            currentPaletteID = NextColorId(currentPaletteID);
        }
        else if(deltaY > 0)
        {
            currentPaletteID = PreviousColorID(currentPaletteID);
        }
        UpdatePaletteColor((byte)currentPaletteID);
    }

    /// <summary>
    /// Free players stop at slot 3 instead of wrapping, for example 3 gives 3; premium wraps after
    /// 15, for example 15 gives 0.
    /// </summary>
    int NextColorId(int id)
    {
        id++;
        if(!_premium && id >= 4)
        {
            id = 3;
        }
        else if(_premium && id >= 16)
        {
            id = 0;
        }
        return id;
    }

    /// <summary>
    /// Premium wraps below zero to 15; free players stay at 0, so the free range is clamped at both
    /// ends.
    /// </summary>
    int PreviousColorID(int id)
    {
        id--;
        if(id < 0)
        {
            if(_premium)
            {
                id = 15;
            }
            else
            {
                id = 0;
            }
        }
        return id;
    }

    void UpdatePaletteColor(byte paletteID)
    {
        // Selecting slot 0 or 3 again, the two ends the free range clamps to, raises a reselect
        // event and leaves colour, sound and listeners untouched.
        if(CubeHolder.currentPaletteId == paletteID && (paletteID == 0 || paletteID == 3))
        {
            OnPaletteReselected((int)paletteID);
            return;
        }

        // Listeners are told before CubeHolder changes, so during the callback they still see the
        // old currentPaletteId.
        OnPaletteIdChanged((int)paletteID);

        CubeHolder.currentPaletteId = paletteID;
        CubeHolder.currentColor = _palette[CubeHolder.currentPaletteId];
        paintToolView.SetCurrentColor(paletteID);
        EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.Color_Select));
    }

    public void SetPaintToolView(Mothership.PaintToolView toolView)
    {
        _paintingUi = toolView;
    }

    Mothership.PaintToolView paintToolView { get { return _paintingUi; } } Mothership.PaintToolView _paintingUi;

    public void SetDisplayCubePainter(DisplayCubePainter displayCubePainter)
    {
        _paintCubeInput = displayCubePainter;
    }

    DisplayCubePainter paintDisplayCubeInput { get { return _paintCubeInput; } } DisplayCubePainter _paintCubeInput;

    public void SetActive2(bool active)
    {
        paintToolView.SetActive(active);
        SetPremiumText();
    }

    public bool IsActive2() { return paintToolView.IsActive(); }

    public void UnsubscribeEvents()
    {
        Ticker.UnRegisterOnPremiumMembershipStart(OnSessionStartedHandler);
        Ticker.UnRegisterOnPremiumMembershipTimesup(OnSessionEndedHandler);
        CubeHolder.OnPaletteIdChanged -= OnPaletteIdChangedHandler;
    }

    public void OnPaletteSelected(byte paletteID)
    {
        // Picking a colour directly clears undo history first; scroll input goes through
        // UpdatePaletteColor without clearing it.
        UndoHistory.Clear();
        UpdatePaletteColor(paletteID);
    }

    void GetPlayersPaintJobFromServer()
    {
        ColorPaletteRequest2 item = ServiceRequestFactory.Create<ColorPaletteRequest2>();
        // Only one of the two fields is set; the other stays as it was, so OnFrameworkInitialized
        // relies on _exception to tell failure apart.
        item.SetAnswer(new ServiceAnswer<ColorPaletteData>(delegate(ColorPaletteData answer) { _palette = answer; }, delegate(ServiceBehaviour exception)
            {
                _exception = exception;
        }));
        item.Execute();
    }
}
