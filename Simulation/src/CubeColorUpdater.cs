/*
 * Sits on a cube built in the garage: keeps the colours its renderers had when it woke and puts
 * them back on Reset, before the cube's meshes go into a chunk mesh that colours them from the
 * palette.
 */
using UnityEngine;

public sealed class CubeColorUpdater : MonoBehaviour
{
    Renderer[] _renderers;
    Color[] _originalColors;

    void Awake()
    {
        _renderers = GetComponentsInChildren<Renderer>(true);
        _originalColors = new Color[_renderers.Length];
        for (int i = 0; i < _renderers.Length; i++)
        {
            _originalColors[i] = _renderers[i].material.color;
        }
    }

    public void Reset()
    {
        if (_renderers == null)
        {
            return;
        }
        for (int i = 0; i < _renderers.Length; i++)
        {
            _renderers[i].material.color = _originalColors[i];
        }
    }
}
