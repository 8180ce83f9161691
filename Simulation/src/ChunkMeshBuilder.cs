/*
 * Merges the meshes of a chunk of cubes into combined renderers that are driven by lookup
 * textures, and refreshes those textures from cube state. BuildChunkObject and RebuildChunkMesh
 * first gather each cube's mesh filters, rotation, scale and palette index under its grid-position
 * hash. AtlasBuilder then groups mesh entries by material in batches under a vertex cap. For each
 * batch it builds material, palette and index textures, material copies and a mesh merged by
 * MeshCombiner. Every MeshEntry is registered back under its grid key, and setupRenderMeshes
 * writes per-cube health, hit highlight and per-face occlusion into the lookup arrays before
 * uploading them. RebuildChunkMesh fills static dictionaries that ClearCaches empties; those
 * caches must be emptied before they are filled again for the same cubes, because adding a grid
 * key that is already present throws.
 */
using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;
using UnityEngine.Rendering;

internal sealed class ChunkMeshBuilder
{
    /// <summary>
    /// Shader.Find runs once when the class is initialised; these four shaders are the targets of
    /// AtlasBuilder's shader-name replacement table.
    /// </summary>
    private static Shader shader1 = Shader.Find(ResourceStrings.Lookup(-700058546));

    private static Shader shader1WithSpecularMap = Shader.Find(ResourceStrings.Lookup(-700058210));

    private static Shader shader2 = Shader.Find(ResourceStrings.Lookup(-700058131));

    private static Shader shader2WithSpecularMap = Shader.Find(ResourceStrings.Lookup(-700058320));

    /// <summary>
    /// Grid-key to mesh-entry cache used only by RebuildChunkMesh; ClearCaches empties it along
    /// with _CombinedMeshesData.
    /// </summary>
    static Dictionary<int, List<MeshEntry>> _VertexCounts = new Dictionary<int, List<MeshEntry>>(); // grid key, mesh entries

    /// <summary>
    /// Filter instance id to atlas data, the rebuild counterpart of the per-build dictionary.
    /// </summary>
    static Dictionary<int, MaterialAtlasData> _CombinedMeshesData = new Dictionary<int, MaterialAtlasData>();

    /// <summary>
    /// Builds a fresh chunk object using dictionaries local to this call, so separate builds share
    /// no state; the steps run as gather, combine, then write the initial per-cube lookup values
    /// with isRebuild false, so no hit highlight is written.
    /// </summary>
    internal static GameObject BuildChunkObject(ColorPaletteData gui_data, Transform cubesParent, FasterList<RobotShopEntryBinding> chunk,
        TargetType target)
    {
        var vertexCounts = new Dictionary<int, List<MeshEntry>>(); // grid key, mesh entries
        var renderersInfo = new Dictionary<int, ChunkRendererInfo>();
        var combinedMeshesData = new Dictionary<int, MaterialAtlasData>();

        extractDataFromRendererGOs(chunk, renderersInfo, vertexCounts);

        var chunkGo = new GameObject(ResourceStrings.Lookup(-700058349));
        // This parent is provisional: createCubes reparents the object under cubesParent and
        // resets its local pose.
        chunkGo.transform.parent = CubeLayoutHost.Instance().GetLayoutTransform();

        createCubes(chunkGo, cubesParent, renderersInfo, vertexCounts, gui_data, combinedMeshesData, target);

        setupRenderMeshes(chunk, vertexCounts, combinedMeshesData, false);

        return chunkGo;
    }

    internal static void ClearCaches()
    {
        _VertexCounts.Clear();
        _CombinedMeshesData.Clear();
    }

    /// <summary>
    /// Rebuilds into the static caches instead of fresh dictionaries and passes isRebuild true,
    /// which makes the index texture ARGB32 so the red hit-highlight channel can be stored.
    /// </summary>
    internal static void RebuildChunkMesh(ColorPaletteData gui_data, GameObject rendererGO, ChunkMeshUpdater chunkMeshUpdate,
        FasterList<RobotShopEntryBinding> cubesInside, TargetType target)
    {
        var renderersInfo = new Dictionary<int, ChunkRendererInfo>();
        // Keeps appending to the updater's existing release list when it has one, so objects from
        // earlier builds stay tracked alongside the new ones.
        List<Object> unityObjectsToDestroyInAppClose = chunkMeshUpdate.ResourcesToRelease ?? new List<Object>();

        extractDataFromRendererGOs(cubesInside, renderersInfo, _VertexCounts);

        AtlasBuilder.BuildChunkAtlas(rendererGO, renderersInfo, _VertexCounts, gui_data, _CombinedMeshesData, true, target, unityObjectsToDestroyInAppClose);

        // The updater is pointed at the same static dictionaries that were just filled.
        chunkMeshUpdate.CubeVertices = _VertexCounts;
        chunkMeshUpdate.CombinedMeshesData = _CombinedMeshesData;
        chunkMeshUpdate.ResourcesToRelease = unityObjectsToDestroyInAppClose;
        setupRenderMeshes(cubesInside, _VertexCounts, _CombinedMeshesData, true);
    }

    /// <summary>
    /// Combines the chunk's meshes under rendererGo, parks it at the origin of cubesParent, and
    /// attaches a ChunkMeshUpdater on cubesParent that holds the dictionaries and the list of
    /// objects created for it.
    /// </summary>
    private static void createCubes(GameObject rendererGo, Transform cubesParent, Dictionary<int, ChunkRendererInfo> renderersInfo,
        Dictionary<int, List<MeshEntry>> vertexCounts, ColorPaletteData colorPaletteData,
        Dictionary<int, MaterialAtlasData> combinedMeshesData, TargetType target)
    {
        var resourcesToRelease = new List<Object>();
        // With no renderer info the atlas step is skipped, and the updater still gets attached
        // with empty dictionaries and an empty release list.
        if (renderersInfo.Count > 0)
            AtlasBuilder.BuildChunkAtlas(rendererGo, renderersInfo, vertexCounts, colorPaletteData, combinedMeshesData, false, target, resourcesToRelease);

        rendererGo.transform.parent = cubesParent;
        rendererGo.transform.localPosition = Vector3.zero;
        rendererGo.transform.localRotation = Quaternion.identity;

        var chunkMeshUpdater = cubesParent.gameObject.AddComponent<ChunkMeshUpdater>();
        chunkMeshUpdater.rendererGO = rendererGo;
        chunkMeshUpdater.CubeVertices = vertexCounts;
        chunkMeshUpdater.CombinedMeshesData = combinedMeshesData;
        chunkMeshUpdater.ResourcesToRelease = resourcesToRelease;
    }

    /// <summary>
    /// Walks the cubes from last to first and records, per grid-position hash, an empty mesh-entry
    /// list and the renderer info AtlasBuilder needs. Each cube root needs at least one
    /// MeshRenderer, because the first renderer's local rotation and lossy scale stand for the
    /// whole cube. Dictionary.Add throws if two cubes share a hash.
    /// </summary>
    private static void extractDataFromRendererGOs(FasterList<RobotShopEntryBinding> cubesInside,
        Dictionary<int, ChunkRendererInfo> renderersInfo,
        Dictionary<int, List<MeshEntry>> vertexCounts)
    {
        for (var i = cubesInside.Count - 1; i >= 0; --i)
        {
            var root = cubesInside[i].Root;
            var cube = cubesInside[i].Behaviour;
            var chunkHashCode = cube.gridPosition.GetHashCode();

            var mrs = root.GetComponentsInChildren<MeshRenderer>(true);
            var filters = new List<MeshFilter>();
            foreach (var renderer in mrs)
            {
                // Filters are collected in renderer order, so Filters[i] belongs to mrs[i].
                var filter = renderer.GetComponent<MeshFilter>();
                filters.Add(filter);
            }
            // The cube's placement rotation from its rotation index is applied on top of the first
            // renderer's local rotation.
            var cubeInsideInCubeInstanceRotation = OrientationCodec.GetOrientation(cube.rotationIndex) * mrs[0].transform.localRotation;
            var cubeInsideInCubeInstanceScale = mrs[0].transform.lossyScale;

            vertexCounts.Add(chunkHashCode, new List<MeshEntry>());
            renderersInfo.Add(chunkHashCode, new ChunkRendererInfo
            {
                Rotation = cubeInsideInCubeInstanceRotation,
                Scale = cubeInsideInCubeInstanceScale,
                Filters = filters.ToArray(),
                ColorIndex = cube.PaletteIndex
            });
        }
    }

    /// <summary>
    /// Writes per-cube state into the CPU-side lookup arrays in two passes, then uploads the
    /// atlases. The first pass sets one index texel per mesh entry, and the second marks occluded
    /// faces in the palette alpha. MaterialAtlasData is a struct, but its arrays are references, so
    /// writing through the copy fetched from the dictionary changes the arrays the textures are
    /// filled from.
    /// </summary>
    private static void setupRenderMeshes(FasterList<RobotShopEntryBinding> cubes, Dictionary<int, List<MeshEntry>> vertexCounts,
        Dictionary<int, MaterialAtlasData> combinedMeshesData, bool isRebuild)
    {
        for (var i = 0; i < cubes.Count; i++)
        {
            var cube = cubes[i].Behaviour;
            var chunkHashCode = cube.gridPosition.GetHashCode();

            // Health below full is capped at 0.8 so any damage shows: 100/100 stays 1, 95/100
            // becomes 0.8 and 50/100 stays 0.5.
            var health = (float)cube.health / cube.maxHealth;
            if (health != 1f)
                health = Mathf.Min(health, 0.8f);

            // Red carries a hit highlight only on rebuilds; the first build's index texture is
            // Alpha8 and would keep only the alpha.
            byte highlight = 0;
            if (isRebuild && cube.hitCount > 0)
                highlight = 255;

            // Alpha holds health scaled to a byte, for example 0.8 gives 204.
            var indexColor = new Color32(highlight, 0, 0, (byte)(health * 255f));

            List<MeshEntry> entries;
            if (vertexCounts.TryGetValue(chunkHashCode, out entries))
            {
                for (var j = entries.Count - 1; j >= 0; --j)
                {
                    var entry = entries[j];
                    var indexColors = combinedMeshesData[entry.InstanceId].IndexColors;
                    // VertexOffset is entryIndex times GetSeven(), so dividing by that stride
                    // recovers the entry's position and gives each entry one index texel; the
                    // several entries of one cube (one per material slot) all get the same color.
                    indexColors[entry.VertexOffset / CubeFaceExtensions2.GetSeven()] = indexColor;
                }
            }
        }

        // Second pass: for each neighbouring node that is not selected and belongs to this chunk,
        // the faces of this cube that are turned toward it are checked for occlusion.
        for (var i = 0; i < cubes.Count; i++)
        {
            var cube = cubes[i].Behaviour;
            var node = cube.GetNode();
            var chunkHashCode = cube.gridPosition.GetHashCode();

            List<MeshEntry> entries;
            if (!vertexCounts.TryGetValue(chunkHashCode, out entries))
                continue;

            var neighbours = cube.GetNode().GetChildren();
            for (var n = neighbours.Count - 1; n >= 0; --n)
            {
                var neighbour = neighbours[n];
                // Neighbours outside this chunk's grid keys have no mesh entries here and are
                // skipped, as are selected nodes.
                if (neighbour.isSelected || !vertexCounts.ContainsKey(neighbour.GetElement().gridPosition.GetHashCode()))
                    continue;

                for (var j = entries.Count - 1; j >= 0; --j)
                {
                    var entry = entries[j];
                    var paletteColors = combinedMeshesData[entry.InstanceId].PaletteColors;
                    // The connection direction is turned by the cube's orientation and mapped to a
                    // face number, which offsets into the entry's block of palette texels.
                    var orientation = OrientationCodec.GetOrientation(cube.rotationIndex);
                    var connectionPoint = node.GetConnectionPoint(neighbour);
                    var direction = orientation * connectionPoint.direction;
                    var face = (int)BoundsCalculator.DirectionToFaceOrOther(direction);

                    var neighbourCube = neighbour.GetElement();
                    // The offset from neighbour to cube, in grid units, is tested against the
                    // neighbour's persistent data and orientation.
                    if (CubeFaceExtensions.IsOccludedAlongDirection(neighbourCube.GetPersistentCubeData(),
                            OrientationCodec.GetOrientation(neighbourCube.rotationIndex),
                            ((Int3)cube.gridPosition - (Int3)neighbourCube.gridPosition).ToVector3()))
                    {
                        // Palette arrays start at zero alpha, so only faces found occluded become
                        // 255; nothing here sets a face back to zero.
                        paletteColors[entry.VertexOffset + face].a = 255;
                    }
                }
            }
        }

        // The dictionary holds one atlas per combined filter, so each texture is uploaded once;
        // Apply(false, false) skips mipmap updates and keeps the textures readable on the CPU so
        // they can be written again.
        foreach (var atlas in combinedMeshesData.Values)
        {
            atlas.IndexTexture.SetPixels32(atlas.IndexColors);
            atlas.IndexTexture.Apply(false, false);
            atlas.PaletteTexture.SetPixels32(atlas.PaletteColors);
            atlas.PaletteTexture.Apply(false, false);
        }
    }

    /// <summary>
    /// Merges mesh entries into a single mesh with one submesh per material. It bakes each entry's
    /// transform into positions, normals and tangents, and writes a second UV set that addresses
    /// the entry's per-face texel in the palette texture. Its static buffers are cleared at the
    /// start of each CombineMeshes call and reused.
    /// </summary>
    internal sealed class MeshCombiner
    {
        static Dictionary<int, List<int>> _trianglesBySubMesh = new Dictionary<int, List<int>>();
        static Dictionary<int, CachedMeshData> _meshDataCache = new Dictionary<int, CachedMeshData>();

        /// <summary>
        /// Decodes a face axis from a source vertex color. A non-zero red, green or blue channel
        /// picks the Y, Z or X axis; exactly 1 selects the positive direction and any other
        /// non-zero value the negative one, rotated by the entry rotation. A color with all three
        /// channels at zero returns Vector3.one, which toCubeFace maps to Other.
        /// </summary>
        private static Vector3 getFaceDirection(ref Color faceColor, ref Quaternion rotation)
        {
            if (faceColor.r != 0f)
                return faceColor.r == 1f ? rotation * Vector3.up : rotation * Vector3.down;

            if (faceColor.g != 0f)
                return faceColor.g == 1f ? rotation * Vector3.forward : rotation * Vector3.back;

            if (faceColor.b != 0f)
                return faceColor.b == 1f ? rotation * Vector3.right : rotation * Vector3.left;

            return Vector3.one;
        }

        /// <summary>
        /// Unity's Vector3 equality is approximate, so a rotated axis that is off by rounding still
        /// matches; directions from rotations that are not right angles fall through to Other.
        /// </summary>
        private static CubeFace toCubeFace(Vector3 direction)
        {
            if (direction == Vector3.up)
                return CubeFace.Up;
            if (direction == Vector3.down)
                return CubeFace.Down;
            if (direction == Vector3.left)
                return CubeFace.Left;
            if (direction == Vector3.right)
                return CubeFace.Right;
            if (direction == Vector3.forward)
                return CubeFace.Front;
            if (direction == Vector3.back)
                return CubeFace.Back;
            return CubeFace.Other;
        }

        /// <summary>
        /// Sums vertex counts first so every attribute array is allocated once at its final size,
        /// then lays the entries out one after another, with verticesOffset tracking where the next
        /// one starts. materialToIndex must already be filled, since it decides each entry's vertex
        /// color. paletteRows must match the palette texture's height for the lookup UVs to hit
        /// texel centres.
        /// </summary>
        public static Mesh CombineMeshes(Dictionary<Material, List<MeshEntry>> entriesByMaterial, Dictionary<Material, int> materialToIndex, int paletteRows)
        {
            // Unity's Mesh.vertices and similar properties return a new array on each read, so
            // each source mesh is read once per call and reused by all of its entries.
            _meshDataCache.Clear();

            var totalVertexCount = 0;
            foreach (var pair in entriesByMaterial)
            {
                var entries = pair.Value;
                for (var i = 0; i < entries.Count; ++i)
                    totalVertexCount += entries[i].Mesh.vertexCount;
            }

            var vertices = new Vector3[totalVertexCount];
            var normals = new Vector3[totalVertexCount];
            var tangents = new Vector4[totalVertexCount];
            var uvs = new Vector2[totalVertexCount];
            var lookupUVs = new Vector2[totalVertexCount];
            var colors = new Color32[totalVertexCount];

            var mesh = new Mesh();
            mesh.name = ResourceStrings.Lookup(-700058542);

            var subMeshCount = 0;
            var verticesOffset = 0;
            var entryIndex = 0;
            _trianglesBySubMesh.Clear();

            foreach (var pair in entriesByMaterial)
            {
                var material = pair.Key;
                var entries = pair.Value;

                var materialIndex = -1;
                if (materialToIndex.ContainsKey(material))
                    materialIndex = materialToIndex[material];

                // Each material gets its own submesh, numbered in the order the dictionary is
                // enumerated.
                var subMeshIndex = subMeshCount++;

                // Triangle counts are taken before the loop below overwrites entry.SubMeshIndex
                // with the combined submesh index.
                var triangleCount = 0;
                for (var i = 0; i < entries.Count; ++i)
                {
                    var entry = entries[i];
                    if (entry.Mesh)
                        triangleCount += entry.Mesh.GetTriangles(entry.SubMeshIndex).Length;
                }

                var triangles = new int[triangleCount];
                var trianglesOffset = 0;

                for (var i = 0; i < entries.Count; ++i)
                {
                    var entry = entries[i];
                    var source = entry.Mesh;
                    if (!source)
                        continue;

                    CachedMeshData cached;
                    if (!_meshDataCache.TryGetValue(source.GetInstanceID(), out cached))
                    {
                        cached = new CachedMeshData
                        {
                            vertices = source.vertices,
                            normals = source.normals,
                            tangents = source.tangents,
                            uvs = source.uv,
                            colors = source.colors
                        };
                        _meshDataCache.Add(source.GetInstanceID(), cached);
                    }

                    // Normals use the inverse transpose so they stay perpendicular to surfaces
                    // under non-uniform scale; tangents are passed the same matrix.
                    var normalMatrix = entry.LocalMatrix.inverse.transpose;
                    buildVertices(cached.vertices, vertices, verticesOffset, ref entry.LocalMatrix);
                    buildNormals(cached.normals, normals, verticesOffset, ref normalMatrix);
                    buildTangents(cached.tangents, tangents, verticesOffset, ref normalMatrix);
                    buildUVs(cached.uvs, uvs, verticesOffset);

                    // Counts only entries that have a mesh, so each gets its own block of
                    // GetSeven() texels in the palette; entry 3 starts at 3 times that stride.
                    entry.VertexOffset = entryIndex * CubeFaceExtensions2.GetSeven();

                    var faceColors = cached.colors;
                    // Entries whose material has no material-texture slot keep black vertex
                    // colors.
                    var vertexColor = Color.black;
                    if (materialIndex >= 0)
                    {
                        // Red and green address the texel centres of the cube's diffuse and
                        // specular pair in the 64-wide material texture, and blue addresses the
                        // material's own color texel: palette index 3 gives r = 6.5/64 and g =
                        // 7.5/64, and material index 40 gives b = 40.5/64.
                        var paletteIndex = entry.PaletteIndex * 2;
                        vertexColor = new Color((paletteIndex + 0.5f) / 64f, (paletteIndex + 1.5f) / 64f, (materialIndex + 0.5f) / 64f, 0f);
                    }

                    var end = verticesOffset + source.vertexCount;
                    // face starts at 6 and carries over from the previous vertex, so vertices past
                    // the end of the source color array reuse the last decoded face, and a mesh
                    // with no vertex colors uses 6 throughout.
                    var face = 6;
                    for (var v = verticesOffset; v < end; ++v)
                    {
                        colors[v] = vertexColor;
                        if (faceColors.Length > v - verticesOffset)
                            face = (int)toCubeFace(getFaceDirection(ref faceColors[v - verticesOffset], ref entry.Rotation));

                        // The lookup index is wrapped into a 224-wide texture: index 500 gives
                        // column 52 and row 2, and the UV (52.5/224, 2.5/paletteRows) samples that
                        // texel's centre.
                        var lookupIndex = entry.VertexOffset + face;
                        var column = lookupIndex % 224;
                        var row = Mathf.FloorToInt(lookupIndex / 224f);
                        lookupUVs[v] = new Vector2((column + 0.5f) / 224f, (row + 0.5f) / paletteRows);
                    }

                    // Source triangles are read with the original submesh index before the entry
                    // is rewritten to describe its place in the combined mesh; from here on
                    // PaletteIndex holds the material index instead of the cube's palette index.
                    var sourceTriangles = source.GetTriangles(entry.SubMeshIndex);
                    entry.SubMeshIndex = subMeshIndex;
                    entry.BaseVertex = verticesOffset;
                    entry.PaletteIndex = materialIndex;

                    // Indices are shifted by verticesOffset because the entry's vertices now start
                    // there.
                    for (var t = 0; t < sourceTriangles.Length; ++t)
                        triangles[t + trianglesOffset] = sourceTriangles[t] + verticesOffset;

                    trianglesOffset += sourceTriangles.Length;
                    verticesOffset += source.vertexCount;
                    entryIndex++;
                }

                setMeshTriangle(triangles, subMeshIndex);
            }

            mesh.vertices = vertices;
            mesh.normals = normals;
            mesh.colors32 = colors;
            mesh.tangents = tangents;
            mesh.uv = uvs;
            mesh.uv2 = lookupUVs;
            mesh.subMeshCount = subMeshCount;

            // Triangles are set after subMeshCount so that every submesh index is valid.
            foreach (var subMesh in _trianglesBySubMesh.Keys)
                mesh.SetTriangles(_trianglesBySubMesh[subMesh], subMesh);

            return mesh;
        }

        /// <summary>
        /// Submesh indices are unique within one CombineMeshes call, so each key is added once per
        /// call; the append branch would make repeated calls for one index additive.
        /// </summary>
        private static void setMeshTriangle(int[] trianglesToAdd, int i)
        {
            if (_trianglesBySubMesh.ContainsKey(i))
                _trianglesBySubMesh[i].AddRange(trianglesToAdd);
            else
                _trianglesBySubMesh.Add(i, new List<int>(trianglesToAdd));
        }

        /// <summary>
        /// Positions go through the full matrix, including translation; the normal and tangent
        /// helpers use MultiplyVector, which ignores translation.
        /// </summary>
        private static void buildVertices(Vector3[] vertices, Vector3[] verticesOut, int verticesOffset, ref Matrix4x4 matrix)
        {
            for (int vertIndex = 0; vertIndex < vertices.Length; ++vertIndex)
            {
                verticesOut[vertIndex + verticesOffset] = matrix.MultiplyPoint3x4(vertices[vertIndex]);
            }
        }

        private static void buildNormals(Vector3[] normals, Vector3[] normalsOut, int verticesOffset, ref Matrix4x4 matrix)
        {
            for (int normalIndex = 0; normalIndex < normals.Length; ++normalIndex)
            {
                normalsOut[normalIndex + verticesOffset] = matrix.MultiplyVector(normals[normalIndex]).normalized;
            }
        }

        private static void buildUVs(Vector2[] uvs, Vector2[] uvsOut, int verticesOffset)
        {
            System.Array.Copy(uvs, 0, uvsOut, verticesOffset, uvs.Length);
        }

        /// <summary>
        /// Only the xyz direction is transformed and renormalised; w, the bitangent sign, is copied
        /// unchanged.
        /// </summary>
        private static void buildTangents(Vector4[] tangentsData, Vector4[] tangentsOut, int verticesOffset, ref Matrix4x4 matrix)
        {
            for (int tangentsIndex = 0; tangentsIndex < tangentsData.Length; ++tangentsIndex)
            {
                Vector4 tangent = tangentsData[tangentsIndex];
                Vector3 normal = new Vector3(tangent.x, tangent.y, tangent.z);
                normal = matrix.MultiplyVector(normal).normalized;
                tangentsOut[tangentsIndex + verticesOffset] = new Vector4(normal.x, normal.y, normal.z, tangent.w);
            }
        }

        /// <summary>
        /// Holds arrays read once from a source mesh, keyed by its instance id in _meshDataCache.
        /// </summary>
        private struct CachedMeshData
        {
            public Vector3[] vertices;
            public Vector3[] normals;
            public Vector4[] tangents;
            public Vector2[] uvs;
            public Color[] colors;
        }
    }

    /// <summary>
    /// One material slot of one mesh filter from one cube; it first describes the source and later
    /// its place in the combined mesh. VertexOffset is the start of the entry's texel block in the
    /// palette lookup, not a vertex position, while BaseVertex is where its vertices begin.
    /// CombineMeshes rewrites SubMeshIndex from source to combined submesh and PaletteIndex from
    /// cube palette index to material index.
    /// </summary>
    internal sealed class MeshEntry
    {
        public Mesh Mesh;
        public MeshFilter Filter;
        public int InstanceId;
        public Quaternion Rotation;
        public ChunkRenderInfo Owner;
        public int SubMeshIndex;
        public Matrix4x4 LocalMatrix;
        public int VertexOffset;
        public int GridKey;
        public int BaseVertex;
        public int PaletteIndex;
    }

    /// <summary>
    /// Splits a chunk's mesh entries into batches under a vertex cap and, for each batch, creates a
    /// child object with a combined mesh, material copies and three point-filtered lookup textures.
    /// </summary>
    internal sealed class AtlasBuilder
    {
        /// <summary>
        /// Keys are compared with material.shader.name; a material whose shader is listed gets a
        /// copy with the replacement shader and a slot in the material texture.
        /// </summary>
        private static Dictionary<string, Shader> _shaderReplacements = new Dictionary<string, Shader>
        {
            { ResourceStrings.Lookup(-700056801), shader2WithSpecularMap },
            { ResourceStrings.Lookup(-700056734), shader1 },
            { ResourceStrings.Lookup(-700058457), shader1WithSpecularMap },
            { ResourceStrings.Lookup(-700058393), shader2 }
        };

        /// <summary>
        /// Point filtering and clamping keep each lookup texel distinct; the returned color array
        /// is sized to the texture but left all zero for the caller to fill.
        /// </summary>
        public static Texture2D CreateLookupTexture(int width, int height, out Color32[] colors, bool alphaOnly)
        {
            var format = alphaOnly ? TextureFormat.Alpha8 : TextureFormat.ARGB32;
            var texture = new Texture2D(width, height, format, false);
            texture.filterMode = FilterMode.Point;
            texture.wrapMode = TextureWrapMode.Clamp;
            colors = new Color32[width * height];
            return texture;
        }

        /// <summary>
        /// Creates one MeshEntry per shared material slot of every filter that has both a renderer
        /// and a mesh, and disables each source renderer once its slots are collected.
        /// </summary>
        public static void BuildChunkAtlas(GameObject parent, Dictionary<int, ChunkRendererInfo> renderersInfo,
            Dictionary<int, List<MeshEntry>> vertexCounts, ColorPaletteData colorPaletteData,
            Dictionary<int, MaterialAtlasData> combinedMeshesData, bool isRebuild, TargetType target,
            List<Object> unityObjectsToDestroyInAppClose)
        {
            var entriesByMaterial = new Dictionary<Material, List<MeshEntry>>();
            var materials = new List<Material>();
            var vertexCount = 0;

            foreach (var pair in renderersInfo)
            {
                var gridPosition = Byte3.KeyGrid(pair.Key);
                var info = pair.Value;
                var worldPosition = VoxelMath.ToWorldPosition(gridPosition, target);
                var rotation = info.Rotation;
                var scale = info.Scale;

                for (var i = 0; i < info.Filters.Length; ++i)
                {
                    var filter = info.Filters[i];
                    var renderer = filter.GetComponent<MeshRenderer>();
                    if (renderer == null || filter.sharedMesh == null)
                        continue;

                    var cubeInstance = GameObjectUtils.GetComponentInParents<CubeInstance>(renderer.transform);
                    // The renderer's offset from its owning CubeInstance is rotated and added to
                    // the cube's world position.
                    var localOffset = rotation * (renderer.transform.position - cubeInstance.transform.position);
                    var sharedMaterials = renderer.sharedMaterials;

                    for (var j = 0; j < sharedMaterials.Length; ++j)
                    {
                        var entry = new MeshEntry();
                        entry.LocalMatrix.SetTRS(worldPosition + localOffset, rotation, scale);
                        entry.Rotation = rotation;
                        entry.Mesh = filter.sharedMesh;
                        entry.GridKey = pair.Key;
                        // Material slots past the mesh's submeshes reuse the last one: with 2
                        // submeshes and 3 materials, slot 2 uses submesh 1.
                        entry.SubMeshIndex = System.Math.Min(j, entry.Mesh.subMeshCount - 1);
                        entry.PaletteIndex = info.ColorIndex;

                        var material = sharedMaterials[j];
                        // The count grows by the whole mesh for every material slot, because
                        // CombineMeshes copies a mesh's vertices once per entry.
                        if (vertexCount + entry.Mesh.vertexCount < 65000L)
                        {
                            List<MeshEntry> entries;
                            if (!entriesByMaterial.TryGetValue(material, out entries))
                            {
                                entries = new List<MeshEntry> { entry };
                                entriesByMaterial.Add(material, entries);
                                materials.Add(material);
                            }
                            else
                            {
                                entries.Add(entry);
                            }
                            vertexCount += entry.Mesh.vertexCount;
                        }
                        else
                        {
                            // When adding this slot would reach 65000 vertices, the current batch
                            // becomes its own combined renderer, the batch is reset, and j--
                            // retries the same slot in the new batch.
                            createCombinedRenderer(vertexCounts, parent, entriesByMaterial, materials, colorPaletteData, combinedMeshesData, isRebuild, target, unityObjectsToDestroyInAppClose);
                            entriesByMaterial.Clear();
                            materials.Clear();
                            vertexCount = 0;
                            j--;
                        }
                    }

                    renderer.enabled = false;
                }
            }

            // The last batch is flushed after all renderers are visited.
            createCombinedRenderer(vertexCounts, parent, entriesByMaterial, materials, colorPaletteData, combinedMeshesData, isRebuild, target, unityObjectsToDestroyInAppClose);
        }

        /// <summary>
        /// Fills the 64-texel material color array: first a diffuse and specular pair for each
        /// palette color, so palette color k sits at texels 2k and 2k+1, then one texel per
        /// material with a replacement shader, whose index is recorded in materialToIndex. All of
        /// these writes must fit in the 64 texels. Every material is copied, with or without a new
        /// shader, so the originals are left untouched.
        /// </summary>
        private static void fillMaterialPalette(List<Material> materials, Color32[] materialColors, ref Dictionary<Material, int> materialToIndex,
            out List<Material> materialsInModel, ColorPaletteData colorPaletteData)
        {
            var w = 0;
            for (byte i = 0; i < colorPaletteData.Count(); i++)
            {
                materialColors[w++] = colorPaletteData[i].diffuse;
                Color specular = colorPaletteData[i].specular;
                materialColors[w++] = specular;
            }

            materialsInModel = new List<Material>();
            for (var i = 0; i < materials.Count; ++i)
            {
                var material = materials[i];
                Shader replacement;
                if (_shaderReplacements.TryGetValue(material.shader.name, out replacement))
                {
                    materialToIndex.Add(material, w);
                    var materialCopy = new Material(material);
                    materialCopy.shader = replacement;
                    materialsInModel.Add(materialCopy);

                    var color = material.GetColor(ResourceStrings.Lookup(-700058417));
                    // The color's alpha is replaced with a float property of the material.
                    color.a = material.GetFloat(ResourceStrings.Lookup(-700058565));
                    materialColors[w++] = color;
                }
                else
                {
                    materialsInModel.Add(new Material(material));
                }
            }
        }

        private static int createPaletteTexture(Dictionary<Material, List<MeshEntry>> entriesByMaterial, out Color32[] paletteColors,
            out int paletteRows, out Texture2D paletteTexture)
        {
            var entryCount = 0;
            foreach (var pair in entriesByMaterial)
                entryCount += pair.Value.Count;

            // One texel per face slot of each entry, spread over 224-wide rows, then rows + (rows
            // & 3): 5 rows become 6, 3 become 6, 6 become 8 and 4 stay 4.
            paletteRows = Mathf.CeilToInt(entryCount * CubeFaceExtensions2.GetSeven() / 224f);
            paletteRows = paletteRows + (paletteRows & 3);

            // Alpha-only and all zero at creation; setupRenderMeshes later raises alpha for
            // occluded faces.
            paletteTexture = CreateLookupTexture(224, paletteRows, out paletteColors, true);
            paletteTexture.SetPixels32(paletteColors);
            paletteTexture.Apply();
            return entryCount;
        }

        private static int createIndexTexture(out Color32[] indexColors, int entryCount, out Texture2D indexTexture, bool isRebuild)
        {
            // One texel per entry over 32-wide rows with the same rounding: 100 entries need 4
            // rows, which stay 4.
            var rows = Mathf.CeilToInt(entryCount / 32f);
            rows += rows & 3;

            // Alpha8 on a first build and ARGB32 on a rebuild, which also stores the red
            // highlight.
            indexTexture = CreateLookupTexture(32, rows, out indexColors, !isRebuild);
            indexTexture.SetPixels32(indexColors);
            indexTexture.Apply();
            return entryCount;
        }

        /// <summary>
        /// The palette row count is computed first so the texture and the lookup UVs agree on it.
        /// fillMaterialPalette must run before CombineMeshes, because the materialToIndex it fills
        /// decides each vertex's material lookup.
        /// </summary>
        private static void createCombinedRenderer(Dictionary<int, List<MeshEntry>> vertexCounts, GameObject parent,
            Dictionary<Material, List<MeshEntry>> entriesByMaterial, List<Material> materials, ColorPaletteData colorPaletteData,
            Dictionary<int, MaterialAtlasData> combinedMeshesData, bool isRebuild, TargetType target,
            List<Object> unityObjectsToDestroyInAppClose)
        {
            var materialToIndex = new Dictionary<Material, int>();

            var combinedGo = new GameObject(ResourceStrings.Lookup(-700058584));
            combinedGo.transform.parent = parent.transform;

            Color32[] paletteColors;
            int paletteRows;
            Texture2D paletteTexture;
            var entryCount = createPaletteTexture(entriesByMaterial, out paletteColors, out paletteRows, out paletteTexture);

            Color32[] indexColors;
            Texture2D indexTexture;
            createIndexTexture(out indexColors, entryCount, out indexTexture, isRebuild);

            Color32[] materialColors;
            var materialTexture = CreateLookupTexture(64, 1, out materialColors, false);

            List<Material> materialsInModel;
            fillMaterialPalette(materials, materialColors, ref materialToIndex, out materialsInModel, colorPaletteData);
            materialTexture.SetPixels32(materialColors);
            materialTexture.Apply();

            for (var i = 0; i < materialsInModel.Count; ++i)
            {
                var material = materialsInModel[i];
                unityObjectsToDestroyInAppClose.Add(material);

                // The material texture is set only where the shader declares that property; the
                // palette and index textures are set on every copy.
                if (material.HasProperty(ResourceStrings.Lookup(-700058617)))
                    material.SetTexture(ResourceStrings.Lookup(-700058617), materialTexture);

                material.SetTexture(ResourceStrings.Lookup(-700058505), paletteTexture);
                material.SetTexture(ResourceStrings.Lookup(-700058523), indexTexture);
            }

            unityObjectsToDestroyInAppClose.Add(materialTexture);
            unityObjectsToDestroyInAppClose.Add(indexTexture);
            unityObjectsToDestroyInAppClose.Add(paletteTexture);

            var meshFilter = combinedGo.AddComponent<MeshFilter>();
            var meshRenderer = combinedGo.AddComponent<MeshRenderer>();
            meshRenderer.shadowCastingMode = ShadowCastingMode.On;
            meshRenderer.receiveShadows = true;
            meshRenderer.gameObject.layer = PhysicsLayers.CubeLayer;
            meshRenderer.sharedMaterials = materialsInModel.ToArray();

            meshFilter.sharedMesh = MeshCombiner.CombineMeshes(entriesByMaterial, materialToIndex, paletteRows);
            unityObjectsToDestroyInAppClose.Add(meshFilter.sharedMesh);

            var renderInfo = new ChunkRenderInfo(entryCount, meshRenderer);

            foreach (var pair in entriesByMaterial)
            {
                var entries = pair.Value;
                for (var i = 0; i < entries.Count; ++i)
                {
                    // All entries of this batch share this filter, so they share its instance id
                    // and one MaterialAtlasData, added the first time that id is seen.
                    var instanceId = meshFilter.GetInstanceID();
                    var entry = entries[i];
                    entry.Filter = meshFilter;
                    entry.InstanceId = instanceId;
                    entry.Owner = renderInfo;
                    // The grid key must already exist in vertexCounts; extractDataFromRendererGOs
                    // adds it for every cube.
                    vertexCounts[entry.GridKey].Add(entry);

                    if (!combinedMeshesData.ContainsKey(instanceId))
                    {
                        combinedMeshesData.Add(instanceId, new MaterialAtlasData
                        {
                            MaterialTexture = materialTexture,
                            IndexTexture = indexTexture,
                            PaletteTexture = paletteTexture,
                            PaletteColors = paletteColors,
                            IndexColors = indexColors,
                            MaterialColors = materialColors
                        });
                    }
                }
            }
        }
    }

    /// <summary>
    /// One per combined filter; the color arrays are the CPU copies that setupRenderMeshes writes
    /// and then uploads into the matching textures.
    /// </summary>
    internal struct MaterialAtlasData
    {
        public Color32[] PaletteColors;
        public Color32[] IndexColors;
        public Color32[] MaterialColors;
        public Texture2D MaterialTexture;
        public Texture2D PaletteTexture;
        public Texture2D IndexTexture;
    }

    /// <summary>
    /// Per-cube data gathered before combining: Rotation combines placement and first-renderer
    /// rotation, Scale is that renderer's lossy scale, and ColorIndex is the cube's palette index.
    /// </summary>
    internal struct ChunkRendererInfo
    {
        public Quaternion Rotation;
        public Vector3 Scale;
        public byte ColorIndex;
        public MeshFilter[] Filters;
    }
}
