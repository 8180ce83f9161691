/*
 * Sets an NGUI texture to the image chosen for the current language, in edit mode too. Start adds
 * an entry with no texture for each string-table language missing from the list, applies the
 * current language, then subscribes to language changes until OnDestroy removes the handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class LocalizeTexture : MonoBehaviour
{
	public List<LocaleTexture> localeTextures = new List<LocaleTexture>();

	public UITexture texture;

	private void Start()
	{
		foreach (string text in StringTableBase<StringTable>.Instance.languages.Keys.ToArray())
		{
			if (!this.localeTextures.Any((LocaleTexture t) => t.locale == text))
			{
				this.localeTextures.Add(new LocaleTexture(text, null));
			}
		}
		this.UpdateTexture();
		Localization.onLocalize = (Localization.OnLocalizeNotification)Delegate.Combine(Localization.onLocalize, new Localization.OnLocalizeNotification(this.UpdateTexture));
	}

	private void OnDestroy()
	{
		Localization.onLocalize = (Localization.OnLocalizeNotification)Delegate.Remove(Localization.onLocalize, new Localization.OnLocalizeNotification(this.UpdateTexture));
	}

	private void UpdateTexture()
	{
		// With no matching entry the texture is kept and a warning is logged; a matching entry
		// that holds null clears the texture.
		LocaleTexture locTexture = this.localeTextures.FirstOrDefault((LocaleTexture a) => a.locale == Localization.language);
		if (locTexture != null)
		{
			this.texture.mainTexture = locTexture.texture;
		}
		else
		{
			Utility.Console.LogWarning(Localization.language + ": color does not exist");
		}
	}
}
