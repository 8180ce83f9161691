/// <summary>
/// Carries one colour palette's raw bytes, preview bytes, name, default flag and revision, all set
/// once by the constructor and read through getters. The setters are private, so this class offers
/// no way to change them after construction. The byte arrays are stored by reference, not copied,
/// so a caller that keeps and changes the array it passed in also changes what GetPaletteBytes and
/// GetPreviewBytes return.
/// </summary>
internal sealed class ColorPaletteBundle
{
    public byte[] GetPaletteBytes()
    {
        return _paletteBytes;
    }

    private void SetPaletteBytes(byte[] a)
    {
        _paletteBytes = a;
    }

    public ColorPaletteData GetPalette()
    {
        return this._palette;
    }

    private void SetPalette(ColorPaletteData a)
    {
        _palette = a;
    }

    public byte[] GetPreviewBytes()
    {
        return _previewBytes;
    }

    private void SetPreviewBytes(byte[] a)
    {
        _previewBytes = a;
    }

    public string GetPaletteName()
    {
        return _paletteName;
    }

    private void SetPaletteName(string a)
    {
        this._paletteName = a;
    }

    public bool GetIsDefault()
    {
        return _isDefault;
    }

    private void SetIsDefault(bool a)
    {
        _isDefault = a;
    }

    public uint GetRevision()
    {
        return _revision;
    }

    private void SetRevision(uint a)
    {
        _revision = a;
    }

    public ColorPaletteBundle(byte[] paletteBytes, byte[] previewBytes, string paletteName, bool isDefault, uint revision)
    {
        SetPaletteBytes((byte[])(paletteBytes));
        SetPreviewBytes((byte[])(previewBytes));
        SetPaletteName((string)(paletteName));
        SetIsDefault((bool)(isDefault));
        SetRevision((uint)(revision));
    }

    private byte[] _paletteBytes;

    private ColorPaletteData _palette;

    private byte[] _previewBytes;

    private string _paletteName;

    private bool _isDefault;

    private uint _revision;
}
