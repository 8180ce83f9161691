using System.Collections.Generic;
using Svelto.ES.Legacy;
using Svelto.IoC;

/// <summary>
/// The paint colour selector screen. It keeps the palette slots the paint brush held before each
/// change, which picking a colour directly clears.
/// </summary>
internal sealed class IUndoHistory : IGuiScreen, IDependencyAware, IComponent
{
    [Inject]
    internal ICubeHolder CubeHolder { private get; set; }

    public void OnDependenciesInjected()
    {
        _lastPaletteId = CubeHolder.currentPaletteId;
        CubeHolder.OnPaletteIdChanged += OnPaletteIdChanged;
    }

    public void Clear()
    {
        _previousPaletteIds.Clear();
    }

    public GuiScreens GetScreenType()
    {
        return GuiScreens.PaintColorSelector;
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
        return false;
    }

    public bool IsModal()
    {
        return false;
    }

    public ScreenResult GetNavigationConfig()
    {
        _active = true;
        return ScreenResult.OpenScreen;
    }

    public bool Hide()
    {
        _active = false;
        return true;
    }

    public void EnableBackground(bool enable)
    {
    }

    public bool IsActive()
    {
        return _active;
    }

    void OnPaletteIdChanged(byte paletteId)
    {
        _previousPaletteIds.Push(_lastPaletteId);
        _lastPaletteId = paletteId;
    }

    readonly Stack<byte> _previousPaletteIds = new Stack<byte>();
    byte _lastPaletteId;
    bool _active;
}
