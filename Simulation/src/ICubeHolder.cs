/*
 * Holds the current cube selection, rotation, palette ID and colour, each with a setter and a
 * change event for listeners.
 */
using System;

public interface ICubeHolder
{
	CubeTypeID selectedCubeID { get; set; }

	int currentRotation { get; set; }

	byte currentPaletteId { get; set; }

	PaletteColor currentColor { get; set; }

	event Action<CubeTypeID> OnCubeSelectedChanged;

	event Action<PaletteColor> OnColorChanged;

	event Action<byte> OnPaletteIdChanged;

	event Action<int> OnRotationChanged;
}
