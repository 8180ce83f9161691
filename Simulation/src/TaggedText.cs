/*
 * Pairs a text string with a flag saying whether it is shown.
 */
using UnityEngine;

internal struct TaggedText
{
	public string text;

	public bool isVisible;

	public TaggedText(string text, bool isVisible)
	{
		this.text = text;
		this.isVisible = isVisible;
	}
}
