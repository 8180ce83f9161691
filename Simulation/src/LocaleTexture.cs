/*
 * Serializable pair of a locale and the texture shown for that locale.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class LocaleTexture
{
	public string locale;

	public Texture texture;

	public LocaleTexture(string locale, Texture texture)
	{
		this.locale = locale;
		this.texture = texture;
	}
}
