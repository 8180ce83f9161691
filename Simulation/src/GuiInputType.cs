/// <summary>
/// Whether a GUI request shows a screen, hides it or flips its visibility.
/// </summary>
public enum GuiInputType
{
	Show,
	Hide,
	Toggle
}
