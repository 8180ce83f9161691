using System;

/// <summary>
/// Holds the cube type, rotation, palette slot and colour that the next placed cube takes; every
/// set tells the matching listeners.
/// </summary>
internal sealed class InPlaceCubeProvider : ICubeHolder
{
    public event Action<CubeTypeID> OnCubeSelectedChanged = delegate { };

    public event Action<PaletteColor> OnColorChanged = delegate { };

    public event Action<byte> OnPaletteIdChanged = delegate { };

    public event Action<int> OnRotationChanged = delegate { };

    public CubeTypeID selectedCubeID
    {
        get { return _selectedCubeID; }
        set { _selectedCubeID = value; OnCubeSelectedChanged(value); }
    }

    public int currentRotation
    {
        get { return _currentRotation; }
        set { _currentRotation = value; OnRotationChanged(value); }
    }

    public byte currentPaletteId
    {
        get { return _currentPaletteId; }
        set { _currentPaletteId = value; OnPaletteIdChanged(value); }
    }

    public PaletteColor currentColor
    {
        get { return _currentColor; }
        set { _currentColor = value; OnColorChanged(value); }
    }

    CubeTypeID _selectedCubeID;
    int _currentRotation;
    byte _currentPaletteId;
    PaletteColor _currentColor;
}
