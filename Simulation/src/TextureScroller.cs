/*
 * Scrolls a renderer's texture along its length: scrollAmount (0 to 1) is how far the texture has
 * moved, applied to the main texture's offset each frame.
 */
using UnityEngine;

internal sealed class TextureScroller : MonoBehaviour
{
    public float scrollAmount;

    Renderer _renderer;

    void Awake()
    {
        _renderer = GetComponent<Renderer>();
    }

    void Update()
    {
        _renderer.material.mainTextureOffset = new Vector2(scrollAmount, 0f);
    }
}
