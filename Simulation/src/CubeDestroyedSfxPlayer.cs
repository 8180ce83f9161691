/*
 * Plays a cube-destruction sound at a pooled object when cubes are destroyed or a player dies.
 * Injection subscribes three handlers to the cube event hub and preallocates the pool, and
 * framework destruction unsubscribes them. Each handler finds a world position and activates a
 * pooled object there through CreateDeathCubeShape. PlayDestructAudio then posts a sound on that
 * object, chosen by how many cubes were involved. The two shape handlers ignore remote events.
 */
using System;
using Fabric;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

internal sealed class CubeDestroyedSfxPlayer : IDependencyAware, IWaitForFrameworkDestruction
{
    [Inject]
    public EntityEventHub CubeEvents
    {
        private get;
        set;
    }

    [Inject]
    public TargetRegistry TargetRelations
    {
        private get;
        set;
    }

    [Inject]
    public TargetHierarchyMap PlayerIdResolver
    {
        private get;
        set;
    }

    [Inject]
    public GameObjectPool ExplosionPool
    {
        private get;
        set;
    }

    [Inject]
    public RigidbodyRegistry PlayerBodies
    {
        private get;
        set;
    }

    [Inject]
    internal TargetViewRegistry PlayerCubes
    {
        private get;
        set;
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        CubeEvents.SubscribeEntitiesAddedFlagged(OnGetShapeConvex);
        CubeEvents.SubscribeTeamAddedFlagged(OnGetShapeNum);
        CubeEvents.SubscribeEntityRemoved(OnPlayerDeath);

        // The same factory lambda is passed to Use later, so objects created on demand get the
        // same audio recycle setup as preallocated ones.
        ExplosionPool.Preallocate(1, 5, () => GameObjectPoolExtensions.AddRecycleOnDisableForAudio(ExplosionPool));
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        CubeEvents.UnsubscribeEntitiesAddedFlagged(OnGetShapeConvex);
        CubeEvents.UnsubscribeTeamAddedFlagged(OnGetShapeNum);
        CubeEvents.UnsubscribeEntityRemoved(OnPlayerDeath);
    }

    #region Utility

    /// <summary>
    /// The first cube gives the position and the list size picks the sound, so result must hold at
    /// least one cube. The id passed on as the team id is TargetRelations.GetPlayerId().
    /// </summary>
    private void OnGetShapeConvex(int weaponInstanceId, FasterList<Cube> result, bool isRemote)
    {
        if (isRemote == false)
        {
            GameObject go = CreateEnemyShapeGameObject(TargetRelations.GetPlayerId(), result[0]);
            PlayDestructAudio(result.Count, go);
        }
    }

    private void OnGetShapeNum(int weaponInstanceId, int teamId, FasterList<Cube> result, bool isRemote)
    {
        if (isRemote == false)
        {
            GameObject go = CreateEnemyShapeGameObject(teamId, result[0]);
            PlayDestructAudio(result.Count, go);
        }
    }

    private void OnPlayerDeath(int playerId)
    {
        // The player id is mapped through PlayerIdResolver before the view and rigidbody are
        // looked up. The sound is placed at the rigidbody's world centre of mass and sized by the
        // dirty entity count.
        var teamId = PlayerIdResolver.GetStored(TargetType.Player, playerId);
        var playerEntityView = PlayerCubes.GetView(TargetType.Player, teamId);
        var hashSet = playerEntityView.GetDirtyEntities();
        var rigidBody = PlayerBodies.Get(TargetType.Player, teamId);
        var center = rigidBody.worldCenterOfMass;
        GameObject go = CreateDeathCubeShape(center);
        PlayDestructAudio(hashSet.Count, go);
    }

    private GameObject CreateEnemyShapeGameObject(int teamId, Cube explosionShap)
    {
        // The incoming id is mapped with GetStored before fetching the rigidbody that turns the
        // cube's grid position into a world position.
        var teamIdFromTeamIndex = PlayerIdResolver.GetStored(TargetType.Player, teamId);

        Vector3 relativePos = VoxelMath.GetWorldPosition(explosionShap.gridPosition, PlayerBodies.Get(TargetType.Player, teamIdFromTeamIndex), TargetType.Player);
        GameObject go = CreateDeathCubeShape(relativePos);
        return go;
    }

    private GameObject CreateDeathCubeShape(Vector3 position)
    {
        GameObject go = ExplosionPool.Use(1, () => GameObjectPoolExtensions.AddRecycleOnDisableForAudio(ExplosionPool));
        // The object is activated on every use and then moved to the given position, which is
        // where the sound event is attached.
        go.SetActive(true);
        go.transform.position = position;
        return go;
    }

    private void PlayDestructAudio(float count, GameObject shapeGo)
    {
        string typeName = string.Empty;
        // Each bucket has an inclusive upper bound. A count of 5 picks the 1–5 event, 6 picks
        // 6–14, 40 picks 36–59, and 60 or more picks the last. A count of 0 falls in the first
        // bucket.
        if (count <= 5)
        {
            typeName = AudioFabricEvent.Name(AudioFabricGameEvents.CubesDestroyed_1_5);
        }
        else if (count <= 14)
        {
            typeName = AudioFabricEvent.Name(AudioFabricGameEvents.CubesDestroyed_6_14);
        }
        else if (count <= 35)
        {
            typeName = AudioFabricEvent.Name(AudioFabricGameEvents.CubesDestroyed_15_35);
        }
        else if (count <= 59)
        {
            typeName = AudioFabricEvent.Name(AudioFabricGameEvents.CubesDestroyed_36_59);
        }
        else
        {
            typeName = AudioFabricEvent.Name(AudioFabricGameEvents.CubesDestroyed_60);
        }

        EventManager.Instance.PostEvent(typeName, EventAction.PlaySound, shapeGo);
    }

    #endregion
}
