using UnityEngine;

/// <summary>
/// The component on a cube type's prefab that names the object built for it in the garage (the
/// editor cube) and in battle (the simulation cube), with the cube's mass. A built cube gets its
/// own copy of it.
/// </summary>
public class CubeInstance : MonoBehaviour
{
    public GameObject simulationCube;
    public GameObject editorCube;
    public float mass;

    /// <summary>
    /// The mass shown in the cube's stats.
    /// </summary>
    public float DisplayedMass
    {
        get { return mass; }
    }

    public void Init(CubeInstance source)
    {
        simulationCube = source.simulationCube;
        editorCube = source.editorCube;
        mass = source.mass;
    }
}
