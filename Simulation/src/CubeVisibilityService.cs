using System;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

/// <summary>
/// Shows and hides cube objects by their renderers, telling listeners of each change, and paints
/// cubes with the palette colour their palette slot names.
/// </summary>
internal sealed class CubeVisibilityService : IDependencyAware
{
    [Inject]
    internal IWorldGrid Grid { private get; set; }

    [Inject]
    internal IServiceRequestFactory ServiceRequests { private get; set; }

    public void OnDependenciesInjected()
    {
        ColorPaletteRequest2 request = ServiceRequests.Create<ColorPaletteRequest2>();
        request.SetAnswer(new ServiceAnswer<ColorPaletteData>(palette => _palette = palette, ErrorWindow.ShowStandardErrorWindow));
        request.Execute();
    }

    public void AddVisibilityChangedListener(Action listener)
    {
        _onVisibilityChanged += listener;
    }

    public void RemoveVisibilityChangedListener(Action listener)
    {
        _onVisibilityChanged -= listener;
    }

    public void SetVisible(GameObject target, bool visible)
    {
        Renderer[] renderers = target.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
            renderers[i].enabled = visible;

        _onVisibilityChanged();
    }

    /// <summary>
    /// Paints each cube's object with the colour of the cube's palette slot.
    /// </summary>
    public void PaintCubes(FasterList<Cube> cubes)
    {
        if (_palette == null)
            return;

        for (int i = 0; i < cubes.Count; i++)
        {
            Cube cube = cubes[i];
            GameObject target = Grid.GetChunkObject(cube.gridPosition);
            if (target == null)
                continue;

            Color colour = _palette[cube.PaletteIndex].diffuse;
            Renderer[] renderers = target.GetComponentsInChildren<Renderer>(true);
            for (int j = 0; j < renderers.Length; j++)
                renderers[j].material.color = colour;
        }
    }

    Action _onVisibilityChanged = delegate { };
    ColorPaletteData _palette;
}
