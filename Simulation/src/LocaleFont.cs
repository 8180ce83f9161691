/*
 * Serializable record that pairs a locale with bold, medium and light fonts.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class LocaleFont
{
	public string locale;

	public Font boldFontRef;

	public Font mediumFontRef;

	public Font lightFontRef;
}
