/*
 * Sits on the object that holds a robot's combined chunk meshes and keeps their lookup data in
 * step with the cubes: the index texture (one pixel per mesh entry: red marks damage, alpha the
 * health shade, 0 once destroyed) and the vertex colours that pick each entry's palette slot.
 * Releases the meshes, materials and textures made for it when it is destroyed.
 */
using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

internal sealed class ChunkMeshUpdater : MonoBehaviour
{
    public GameObject rendererGO;

    public Dictionary<int, List<ChunkMeshBuilder.MeshEntry>> CubeVertices;

    public Dictionary<int, ChunkMeshBuilder.MaterialAtlasData> CombinedMeshesData;

    public List<Object> ResourcesToRelease;

    readonly HashSet<int> _touchedAtlases = new HashSet<int>();

    readonly Dictionary<Mesh, Color32[]> _touchedMeshes = new Dictionary<Mesh, Color32[]>();

    /// <summary>
    /// Damaged and pending cubes are marked red with their health as shade.
    /// </summary>
    public void UpdateDamageTexture(FasterList<Cube> damaged, FasterList<Cube> pending)
    {
        SetIndexColors(damaged, false);
        SetIndexColors(pending, false);
        ApplyTextures();
    }

    /// <summary>
    /// Destroyed and pending cubes get no shade, which hides them in the combined mesh.
    /// </summary>
    public void UpdateDestroyTexture(FasterList<Cube> destroyed, FasterList<Cube> pending)
    {
        SetIndexColors(destroyed, true);
        SetIndexColors(pending, true);
        ApplyTextures();
    }

    public void UpdateDestroyTextureInEditor(FasterList<Cube> destroyed)
    {
        UpdateDestroyTexture(destroyed, null);
    }

    /// <summary>
    /// Cubes painted on the outside and cubes whose palette changed both take their palette slot
    /// again.
    /// </summary>
    public void UpdateColorsInEditor(FasterList<Cube> exterior, FasterList<Cube> interior)
    {
        SetVertexColors(exterior);
        SetVertexColors(interior);
        ApplyMeshes();
    }

    public void UpdateMainColor(Cube cube)
    {
        SetVertexColors(cube);
        ApplyMeshes();
    }

    public void UpdateMainColor(FasterList<Cube> cubes)
    {
        SetVertexColors(cubes);
        ApplyMeshes();
    }

    void SetIndexColors(FasterList<Cube> cubes, bool destroyed)
    {
        if (cubes == null || CubeVertices == null)
        {
            return;
        }
        for (int i = 0; i < cubes.Count; i++)
        {
            Cube cube = cubes[i];
            List<ChunkMeshBuilder.MeshEntry> entries;
            if (!CubeVertices.TryGetValue(cube.gridPosition.GetHashCode(), out entries))
            {
                continue;
            }
            Color32 indexColor = new Color32(0, 0, 0, 0);
            if (!destroyed)
            {
                // The same shade the builder gives a damaged cube: at most 0.8 of full.
                float health = Mathf.Min((float)cube.health / cube.maxHealth, 0.8f);
                indexColor = new Color32(255, 0, 0, (byte)(Mathf.Clamp01(health) * 255f));
            }
            for (int j = 0; j < entries.Count; j++)
            {
                ChunkMeshBuilder.MeshEntry entry = entries[j];
                CombinedMeshesData[entry.InstanceId].IndexColors[entry.VertexOffset / CubeFaceExtensions2.GetSeven()] = indexColor;
                _touchedAtlases.Add(entry.InstanceId);
            }
        }
    }

    void ApplyTextures()
    {
        foreach (int instanceId in _touchedAtlases)
        {
            ChunkMeshBuilder.MaterialAtlasData atlas = CombinedMeshesData[instanceId];
            atlas.IndexTexture.SetPixels32(atlas.IndexColors);
            atlas.IndexTexture.Apply(false, false);
        }
        _touchedAtlases.Clear();
    }

    void SetVertexColors(FasterList<Cube> cubes)
    {
        for (int i = 0; i < cubes.Count; i++)
        {
            SetVertexColors(cubes[i]);
        }
    }

    /// <summary>
    /// Writes the cube's palette slot into the vertex colours of its entries the way the mesh
    /// combiner does: red and green sample the slot's diffuse and specular pixels, blue the
    /// material's pixel (the entry's PaletteIndex holds the material index once combined).
    /// </summary>
    void SetVertexColors(Cube cube)
    {
        List<ChunkMeshBuilder.MeshEntry> entries;
        if (CubeVertices == null || !CubeVertices.TryGetValue(cube.gridPosition.GetHashCode(), out entries))
        {
            return;
        }
        int paletteIndex = cube.PaletteIndex * 2;
        for (int j = 0; j < entries.Count; j++)
        {
            ChunkMeshBuilder.MeshEntry entry = entries[j];
            if (entry.PaletteIndex < 0 || entry.Filter == null)
            {
                continue;
            }
            Mesh mesh = entry.Filter.sharedMesh;
            Color32[] colors;
            if (!_touchedMeshes.TryGetValue(mesh, out colors))
            {
                colors = mesh.colors32;
                _touchedMeshes.Add(mesh, colors);
            }
            Color32 vertexColor = new Color((paletteIndex + 0.5f) / 64f, (paletteIndex + 1.5f) / 64f, (entry.PaletteIndex + 0.5f) / 64f, 0f);
            int end = Mathf.Min(entry.BaseVertex + entry.Mesh.vertexCount, colors.Length);
            for (int v = entry.BaseVertex; v < end; v++)
            {
                colors[v] = vertexColor;
            }
        }
    }

    void ApplyMeshes()
    {
        foreach (KeyValuePair<Mesh, Color32[]> pair in _touchedMeshes)
        {
            pair.Key.colors32 = pair.Value;
        }
        _touchedMeshes.Clear();
    }

    void OnDestroy()
    {
        if (ResourcesToRelease != null)
        {
            for (int i = 0; i < ResourcesToRelease.Count; i++)
            {
                Destroy(ResourcesToRelease[i]);
            }
        }
    }
}
