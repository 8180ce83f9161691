using UnityEngine;

/// <summary>
/// The combined renderer of one chunk batch and how many mesh entries it draws; every entry of
/// the batch points at it as its owner.
/// </summary>
internal sealed class ChunkRenderInfo
{
    public readonly int EntryCount;

    public readonly MeshRenderer Renderer;

    public ChunkRenderInfo(int entryCount, MeshRenderer renderer)
    {
        EntryCount = entryCount;
        Renderer = renderer;
    }
}
