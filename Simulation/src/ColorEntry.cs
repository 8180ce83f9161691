/// <summary>
/// A label paired with a float scale.
/// </summary>
sealed class ColorEntry
{
    public string label;
    public float scale;
}
