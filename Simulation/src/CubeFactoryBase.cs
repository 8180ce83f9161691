/*
 * Builds cube GameObjects from catalog prefabs. Each catalog prefab carries a CubeInstance that
 * names an editor variant and a simulation variant, and subclasses pick one through UseEditorCube.
 * The chosen variant is created either through the injected factory or by direct instantiation. It
 * is then parented under the layout transform and given a fresh CubeInstance initialised from the
 * prefab's.
 */
using Svelto.Factories;
using UnityEngine;
using Svelto.IoC;

internal abstract class CubeFactoryBase : ICubeFactory
{
  private ICubeCatalog catalog;

  private IGameObjectFactory gameObjectFactory;

  protected abstract bool UseEditorCube ();

  [Inject]
  internal ICubeCatalog CubeCatalog {
    get
    {
      return this.catalog;
    }
    set
    {
      this.catalog = value;
    }
  }

  [Inject]
  internal IGameObjectFactory GameObjectFactory {
    get
    {
      return this.gameObjectFactory;
    }
    set
    {
      this.gameObjectFactory = value;
    }
  }

  public GameObject BuildCube (CubeTypeID cubeType, Vector3 position, Quaternion rotation, TargetType targetType)
  {
    GameObject gameObject = this.CreateCubeObject(cubeType, false);
    Transform transform = gameObject.transform;
    // Set after CreateCubeObject zeroes the local position, so this world position is the one that
    // sticks.
    transform.position = position;
    transform.rotation = rotation;
    gameObject.name = cubeType.ID.ToString();
    return gameObject;
  }

  public GameObject CreateCubeObject (CubeTypeID cubeType)
  {
    GameObject result = this.CreateCubeObject(cubeType, false);
    return result;
  }

  protected GameObject CreateCubeObject (CubeTypeID cubeType, bool instantiateDirectly)
  {
    CubeTypeData cubeTypeData = this.CubeCatalog.CubeTypeDataOf(cubeType);
    // The catalog prefab must carry a CubeInstance; it supplies both variants and the data copied
    // into the new instance.
    CubeInstance component = cubeTypeData.prefab.GetComponent<CubeInstance>();
    GameObject gameObject;
    if (!instantiateDirectly)
    {
      IGameObjectFactory factory = this.GameObjectFactory;
      GameObject prefab;
      if (this.UseEditorCube())
      {
        prefab = component.editorCube;
      }
      else
      {
        prefab = component.simulationCube;
      }
      gameObject = factory.Build(prefab);
    }
    else
    {
      GameObject original;
      if (this.UseEditorCube())
      {
        original = component.editorCube;
      }
      else
      {
        original = component.simulationCube;
      }
      gameObject = Object.Instantiate<GameObject>(original);
    }
    gameObject.transform.parent = CubeLayoutHost.Instance().GetLayoutTransform();
    gameObject.transform.localPosition = Vector3.zero;
    // Added here and initialised from the catalog prefab's component, which copies its data onto
    // the built object.
    CubeInstance cubeInstance = gameObject.AddComponent<CubeInstance>();
    cubeInstance.Init(component);
    return gameObject;
  }
}
