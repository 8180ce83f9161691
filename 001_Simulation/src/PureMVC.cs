internal sealed class ScanSettings
{
    /// <summary>
    /// Default range is 20 and the candidate list starts empty.
    /// </summary>
    public int Range = 20;
    public System.Collections.Generic.List<MovementSettings> Candidates = new System.Collections.Generic.List<MovementSettings>();
    public ScanSettings()
    {
    }
}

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

internal sealed class SendMessageCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
    private BurstFireRequest request;
    private EffectService messenger;
    public SendMessageCommand()
    {
    }

    [Svelto.IoC.Inject]
    public EffectService Messenger
    {
        private get
        {
            return messenger;
        }

        set
        {
            messenger = value;
        }
    }

    public Svelto.Command.ICommand Inject(object dependency)
    {
        request = dependency as BurstFireRequest;
        return this;
    }

    public void Execute()
    {
        Messenger.Play(request.origin, request.target);
    }
}

internal sealed class LoadRoomDataRequest : MessageServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete<ItemGroupTable>, IRequestWithAnswer, Svelto.ServiceLayer.IServiceRequest
{
    public LoadRoomDataRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700081359))
    {
    }

    public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<ItemGroupTable> answer)
    {
        failureAnswer = answer;
        return this;
    }

    public override void Execute()
    {
        // Room settings are fetched once per session; later calls answer from the cache with a new
        // table built from it.
        if (CachedGameData.roomSettings == null)
        {
            base.Execute();
        }

        else
        {
            Svelto.ServiceLayer.IServiceAnswer<ItemGroupTable> answer = failureAnswer as Svelto.ServiceLayer.IServiceAnswer<ItemGroupTable>;
            if (answer != null && answer.succeed != null)
            {
                answer.succeed(new ItemGroupTable(CachedGameData.roomSettings));
            }
        }
    }

    protected override PlayerEvriVex.Message BuildRequest()
    {
        return PlayerEvriVex.Message.Create(ResourceStrings.Lookup(-700081382));
    }

    protected override void ProcessResponse(PlayerEvriVex.Message message)
    {
        CachedGameData.roomSettings = new ItemGroupTable();
        uint index = 0;
        // The message layout is the group count, then each group's item count followed by its
        // items, then the minimum score; changing the order of the reads breaks parsing.
        int groupCount = message.GetInt(index++);
        CachedGameData.roomSettings.groups = new System.Collections.Generic.Dictionary<uint, System.Collections.Generic.List<uint>>(groupCount);
        for (int i = 0; i < groupCount; i++)
        {
            int itemCount = message.GetInt(index++);
            System.Collections.Generic.List<uint> items = new System.Collections.Generic.List<uint>(itemCount);
            for (int j = 0; j < itemCount; j++)
            {
                uint item = message.GetUInt(index++);
                items.Add(item);
            }

            // Group keys start at 1 and follow the order of the message, so the first group is key
            // 1.
            CachedGameData.roomSettings.groups.Add((uint)(i + 1), items);
        }

        CachedGameData.roomSettings.minimumScore = message.GetFloat(index++);
        // Success is reported through a deferred action rather than straight from parsing.
        successAction = NotifySuccess;
    }

    private void NotifySuccess()
    {
        Svelto.ServiceLayer.IServiceAnswer<ItemGroupTable> answer = failureAnswer as Svelto.ServiceLayer.IServiceAnswer<ItemGroupTable>;
        if (answer != null && answer.succeed != null)
        {
            answer.succeed(new ItemGroupTable(CachedGameData.roomSettings));
        }
    }
}
