using UnityEngine;

/// <summary>
/// Plays hit and destruction sounds and sparks at cube positions, drawing objects from a shared
/// pool.
/// </summary>
internal sealed class ImpactEffectSpawner : IDependencyAware, Svelto.Context.IWaitForFrameworkDestruction
{
    string _impactSound;
    string _destroySound;
    GameObject _sparkPrefab;
    Transform _cameraTransform;

    [Svelto.IoC.Inject]
    internal EntityDispatcher HitSource { private get; set; }

    [Svelto.IoC.Inject]
    internal EntityEventHub TargetEvents { private get; set; }

    [Svelto.IoC.Inject]
    internal GameObjectPool EffectPool { private get; set; }

    [Svelto.IoC.Inject]
    internal RigidbodyRegistry Bodies { private get; set; }

    [Svelto.IoC.Inject]
    internal TargetHierarchyMap TargetIndexes { private get; set; }

    [Svelto.IoC.Inject]
    internal TargetRegistry AppState { private get; set; }

    public ImpactEffectSpawner()
    {
        _sparkPrefab = null;
        _cameraTransform = null;
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        HitSource.AddRemovedHandler(OnCubesRemoved);
        // Five audio objects are pooled up front so the first hits do not allocate.
        EffectPool.Preallocate(1, 5, () => { return EffectPool.AddRecycleOnDisableForAudio(); });
    }

    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        HitSource.RemoveRemovedHandler(OnCubesRemoved);
    }

    /// <summary>
    /// Must be called before any hit event arrives, since the spark pool and camera are set only
    /// here; Camera.main must exist at this point.
    /// </summary>
    public void Setup(string impactSound, string destroySound, GameObject sparkPrefab)
    {
        _impactSound = impactSound;
        _destroySound = destroySound;
        _sparkPrefab = sparkPrefab;
        EffectPool.Preallocate(_sparkPrefab.name, 5, CreateSpark);
        _cameraTransform = Camera.main.transform;
    }

    /// <summary>
    /// Only the first removed cube gets sound and spark, and the target is always looked up as a
    /// player regardless of targetType; an empty list throws.
    /// </summary>
    private void OnCubesRemoved(int shooterId, int targetId, Svelto.DataStructures.FasterList<Cube> cubes, TargetType targetType)
    {
        int index = TargetIndexes.GetStored(TargetType.Player, targetId);
        PlaySoundAt(index, cubes[0], _destroySound, TargetType.Player);
        SpawnSparks(index, cubes, TargetType.Player);
    }

    /// <summary>
    /// Subscribe and unsubscribe calls should be paired; listening twice without stopping would
    /// register the handlers twice.
    /// </summary>
    internal void SetTargetListening(bool listen)
    {
        if (listen)
        {
            TargetEvents.SubscribeTeamAddedFlagged(OnTeamCubesAdded);
            TargetEvents.SubscribeEntitiesAddedFlagged(OnLocalCubesAdded);
        }
        else
        {
            TargetEvents.UnsubscribeTeamAddedFlagged(OnTeamCubesAdded);
            TargetEvents.UnsubscribeEntitiesAddedFlagged(OnLocalCubesAdded);
        }
    }

    /// <summary>
    /// Hits on the local robot are resolved through the local player id rather than the sender.
    /// </summary>
    private void OnLocalCubesAdded(int senderId, Svelto.DataStructures.FasterList<Cube> cubes, bool flag)
    {
        int index = TargetIndexes.GetStored(TargetType.Player, AppState.GetPlayerId());
        PlayImpactAt(index, cubes[0], TargetType.Player);
    }

    private void OnTeamCubesAdded(int senderId, int targetId, Svelto.DataStructures.FasterList<Cube> cubes, bool flag)
    {
        int index = TargetIndexes.GetStored(TargetType.Player, targetId);
        PlayImpactAt(index, cubes[0], TargetType.Player);
    }

    private void SpawnSparks(int index, Svelto.DataStructures.FasterList<Cube> cubes, TargetType targetType)
    {
        Rigidbody body = Bodies.Get(TargetType.Player, index);

        // The loop runs once, so only one spark is emitted per removal.
        for (int i = 0; i < 1; i++)
        {
            GameObject spark = EffectPool.Use(_sparkPrefab.name, () => { return EffectPool.AddRecycleOnDisableForParticles(_sparkPrefab, true, true); });
            spark.SetActive(true);

            Vector3 position = VoxelMath.GetWorldPosition(body.transform, cubes[i].gridPosition, targetType);
            spark.transform.position = position;

            // Turning the spark to face the camera keeps the effect visible from the viewer's
            // side.
            Vector3 toCamera = _cameraTransform.position - position;
            spark.transform.rotation = Quaternion.LookRotation(toCamera);
        }
    }

    public void PlayImpactAt(int index, Cube cube, TargetType targetType)
    {
        PlaySoundAt(index, cube, _impactSound, targetType);
    }

    private void PlaySoundAt(int index, Cube cube, string sound, TargetType targetType)
    {
        Rigidbody body = Bodies.Get(targetType, index);
        Vector3 position = VoxelMath.GetWorldPosition(body.transform, cube.gridPosition, targetType);

        // Objects are drawn from the pool by key 1, the same key preallocated in
        // OnDependenciesInjected.
        var audioSource = EffectPool.Use(1, CreateAudioSource);
        audioSource.SetActive(true);

        audioSource.transform.position = position;
        Fabric.EventManager.Instance.PostEvent(sound, Fabric.EventAction.PlaySound, null, audioSource);
    }

    private GameObject CreateSpark()
    {
        return EffectPool.AddRecycleOnDisableForParticles(_sparkPrefab, true, true);
    }

    private GameObject CreateAudioSource()
    {
        return EffectPool.AddRecycleOnDisableForAudio();
    }
}
