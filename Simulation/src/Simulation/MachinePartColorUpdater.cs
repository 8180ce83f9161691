/*
 * Colours one unbatched machine part with its palette entry and darkens it as the part's health
 * falls: the diffuse colour is scaled by the health fraction, alpha kept.
 */
using UnityEngine;

namespace Simulation
{
	public sealed class MachinePartColorUpdater : MonoBehaviour
	{
		Color _diffuse = Color.white;
		Renderer[] _renderers;

		public void Initialize(PaletteColor paletteColor)
		{
			_diffuse = paletteColor.diffuse;
			_renderers = GetComponentsInChildren<Renderer>(true);
			SetHealth(1f);
		}

		public void SetHealth(float health)
		{
			if (_renderers == null)
			{
				return;
			}
			Color color = new Color(_diffuse.r * health, _diffuse.g * health, _diffuse.b * health, _diffuse.a);
			for (int i = 0; i < _renderers.Length; i++)
			{
				_renderers[i].material.color = color;
			}
		}
	}
}
