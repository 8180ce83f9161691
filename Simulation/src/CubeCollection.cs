using Svelto.DataStructures;

/// <summary>
/// The cubes of a robot blueprint in placement order: cube type, grid cell, orientation and colour
/// per entry.
/// </summary>
internal sealed class CubeCollection
{
    private readonly FasterList<OrientationCodec> _cubes = new FasterList<OrientationCodec>();

    public OrientationCodec this[int index]
    {
        get { return _cubes[index]; }
    }

    public FasterReadOnlyList<OrientationCodec> GetCubes()
    {
        return new FasterReadOnlyList<OrientationCodec>(_cubes);
    }

    public int GetCubeCount()
    {
        return _cubes.Count;
    }

    public void AddCube(OrientationCodec cube)
    {
        _cubes.Add(cube);
    }

    public void RemoveCube(OrientationCodec cube)
    {
        _cubes.Remove(cube);
    }
}
