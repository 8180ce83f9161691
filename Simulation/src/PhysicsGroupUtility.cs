internal static class PhysicsGroupUtility
{
    public static CharacterView CreatePhysicsGroup(Svelto.DataStructures.FasterList<UnityEngine.Transform> transforms, Svelto.DataStructures.FasterList<Cube> cubes, UnityEngine.Vector3 pivot, UnityEngine.Vector3 position, UnityEngine.Quaternion rotation, IWorldGrid grid, TargetType targetType)
    {
        UnityEngine.GameObject root = new UnityEngine.GameObject(ResourceStrings.Lookup(-700154629));
        CharacterView view = CreateView(transforms, cubes, grid, root.transform, targetType);
        // Rotating the root about the pivot: the position is moved by the difference between the
        // unrotated and rotated offset, so the pivot stays in place.
        UnityEngine.Vector3 offset = position - pivot;
        UnityEngine.Vector3 rotatedPosition = pivot + (rotation * offset);
        root.transform.position = pivot + position - rotatedPosition;
        root.transform.rotation = rotation * root.transform.rotation;
        return view;
    }

    private static CharacterView CreateView(Svelto.DataStructures.FasterList<UnityEngine.Transform> transforms, Svelto.DataStructures.FasterList<Cube> cubes, IWorldGrid grid, UnityEngine.Transform parent, TargetType targetType)
    {
        UnityEngine.GameObject bodyObject = new UnityEngine.GameObject(ResourceStrings.Lookup(-700154667));
        UnityEngine.Transform bodyTransform = bodyObject.transform;
        bodyTransform.parent = parent;
        CharacterView view = new CharacterView(transforms, bodyObject.transform.parent.gameObject);
        view.rigidBody = bodyObject.AddComponent<UnityEngine.Rigidbody>();
        view.rigidBody.useGravity = true;
        // The body starts kinematic, so gravity has no effect until something makes it
        // non-kinematic.
        view.rigidBody.isKinematic = true;
        bodyObject.AddComponent<InactiveTerrainDetector>();
        SetupBody(view.rigidBody, cubes, grid);
        return view;
    }

    /// <summary>
    /// Adds the mass of added cubes and subtracts that of removed ones; either list may be null,
    /// and the result is not clamped, so it can reach zero or go negative.
    /// </summary>
    internal static void AdjustMass(UnityEngine.Rigidbody body, Svelto.DataStructures.FasterList<Cube> removedCubes, Svelto.DataStructures.FasterList<Cube> addedCubes)
    {
        float mass = body.mass;
        if (addedCubes != null)
        {
            for (int i = 0; i < addedCubes.Count; i++)
            {
                mass += addedCubes[i].mass;
            }
        }

        if (removedCubes != null)
        {
            for (int j = 0; j < removedCubes.Count; j++)
            {
                mass -= removedCubes[j].mass;
            }
        }

        body.mass = mass;
    }

    private static void SetupBody(UnityEngine.Rigidbody body, Svelto.DataStructures.FasterList<Cube> cubes, IWorldGrid grid)
    {
        ComputeMass(body, cubes);
        ReparentCubes(body.transform, cubes, grid);
    }

    private static void ComputeMass(UnityEngine.Rigidbody body, Svelto.DataStructures.FasterList<Cube> cubes)
    {
        float mass = 0f;
        for (int i = 0; i < cubes.Count; i++)
        {
            Cube cube = cubes[i];
            mass += cube.mass;
        }

        body.mass = mass;
    }

    /// <summary>
    /// Cubes whose game objects are reused stay under their current parent; only the others move
    /// under the new body.
    /// </summary>
    private static void ReparentCubes(UnityEngine.Transform parent, Svelto.DataStructures.FasterList<Cube> cubes, IWorldGrid grid)
    {
        for (int i = cubes.Count - 1; i >= 0; i--)
        {
            Cube cube = cubes[i];
            UnityEngine.GameObject cubeObject = grid.GetChunkObject(cube.gridPosition);
            if (!IsReused(cube))
            {
                cubeObject.transform.parent = parent;
            }
        }
    }

    private static bool IsReused(Cube cube)
    {
        bool reused = true;
        return cube.GetPersistentCubeData().isGoReused == reused;
    }
}
