/*
 * Exposes a sibling UIPanel's alpha and a configurable fade speed through
 * IFadeGuiElementsComponent; before Start finds the panel, reads report full opacity.
 */
using UnityEngine;
using Svelto.ES.Legacy;

public class HUDFadeAwayComponent : MonoBehaviour, IFadeGuiElementsComponent, IComponent {
	private UIPanel _panel;

	[SerializeField]
	private float fadeAwaySpeed = 2.0f;

	public HUDFadeAwayComponent () {
		;
	}

	void Start () {
		this._panel = GetComponent<UIPanel>();
	}

	public float GetFadeAwaySpeed() {
		return this.fadeAwaySpeed;
	}

	public float GetCurrentAlpha() {
		if (this._panel != null) {
			return this._panel.alpha;
		} else {
			return 1.0f;
		}
	}

	/// <summary>
	/// Needs the UIPanel found in Start; unlike the getter, there is no fallback here.
	/// </summary>
	public void SetCurrentAlpha(float alpha) {
		this._panel.alpha = alpha;
	}
}
