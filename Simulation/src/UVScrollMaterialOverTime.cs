/*
 * Scrolls a texture on one of this renderer's materials by adding scrollSpeed per second to a UV
 * offset.
 */
using UnityEngine;

public sealed class UVScrollMaterialOverTime : MonoBehaviour
{
	private void Update()
	{
		// The offset accumulates every frame, even while the renderer is disabled, so the texture
		// does not resume where it stopped.
		this._uvOffset += this.scrollSpeed * Time.deltaTime;
		if (base.GetComponent<Renderer>().enabled && base.GetComponent<Renderer>().materials[this.materialIndex] != null)
		{
			base.GetComponent<Renderer>().materials[this.materialIndex].SetTextureOffset(this.textureName, this._uvOffset);
		}
	}

	public int materialIndex;

	public Vector2 scrollSpeed = Vector2.zero;

	public string textureName = "_MainTex";

	private Vector2 _uvOffset = Vector2.zero;
}
