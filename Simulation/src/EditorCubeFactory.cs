using UnityEngine;

/// <summary>
/// Builds the garage's cubes from the editor variant of each catalog prefab; a dummy cube is one
/// built only for show, made through the injected factory or, when asked, by instantiating the
/// prefab directly.
/// </summary>
internal sealed class EditorCubeFactory : CubeFactoryBase, IEditorCubeFactory
{
    protected override bool UseEditorCube()
    {
        return true;
    }

    public GameObject BuildDummyCube(CubeTypeID cubeType, bool instantiateDirectly)
    {
        return CreateCubeObject(cubeType, instantiateDirectly);
    }
}
