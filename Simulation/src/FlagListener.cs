/*
 * A MenuStateManager whose SetActive accepts a value and does nothing with it.
 */
using UnityEngine;

sealed class FlagListener : MenuStateManager
{
	public void SetActive(bool value)
	{
	}
}
