/*
 * Builds cube GameObjects by type. The requested type goes into a static field, the base class
 * creates an object for that type, and the result is activated, named after the numeric type ID
 * and placed at the given position and rotation.
 */
using Simulation;
using UnityEngine;
using Utility;

internal sealed class CubeFactory : CubeFactoryBase, ICubeFactory
{
    [Svelto.IoC.Inject]
    internal GameObjectPool CubePool
    {
        get
        {
            return this.cubePool;
        }
        set
        {
            this.cubePool = value;
        }
    }

    protected override bool UseEditorCube()
    {
        return false;
    }

    public GameObject BuildCube(CubeTypeID cubeTypeID, Vector3 position, Quaternion rotation, TargetType targetType)
    {
        GameObject gameObject = this.CreateCube(cubeTypeID);
        Transform transform = gameObject.transform;
        transform.position = position;
        transform.rotation = rotation;
        return gameObject;
    }

    private GameObject CreateCube(CubeTypeID cubeTypeID)
    {
        string name = cubeTypeID.ID.ToString();
        // CreateCurrentCube reads the type from this static field, which every instance shares.
        // Two builds on different instances must therefore not interleave between setting and
        // reading it.
        CubeFactory.currentCubeType = cubeTypeID;
        GameObject gameObject = this.CreateCurrentCube();
        gameObject.SetActive(true);
        gameObject.name = name;
        return gameObject;
    }

    private GameObject CreateCurrentCube()
    {
        return this.CreateCubeObject(CubeFactory.currentCubeType);
    }

    private static CubeTypeID currentCubeType;

    private GameObjectPool cubePool;
}
