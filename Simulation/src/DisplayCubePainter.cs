using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The display cube the paint tool shows the chosen colour on; while it is enabled, scrolling
/// cycles the palette. It hands itself to the palette selection at its start.
/// </summary>
internal sealed class DisplayCubePainter : MonoBehaviour
{
    [Inject]
    internal PaletteSelectionController PaletteSelection { private get; set; }

    void Start()
    {
        PaletteSelection.SetDisplayCubePainter(this);
    }
}
