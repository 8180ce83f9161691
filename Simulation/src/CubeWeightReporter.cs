using System;
using Svelto.DataStructures;
using Svelto.IoC;

/// <summary>
/// Sums the weight of cubes that the player takes from another group and reports it rounded up.
/// </summary>
sealed class CubeWeightReporter : IDependencyAware, Svelto.Context.IWaitForFrameworkDestruction
{
    Action<int> onCubeCount = delegate { };

    public void AddCubeCountListener(Action<int> listener)
    {
        onCubeCount += listener;
    }

    public void RemoveCubeCountListener(Action<int> listener)
    {
        onCubeCount -= listener;
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        ItemEventSource.SubscribeTeamAddedFlagged(OnCubesAdded);
    }

    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        ItemEventSource.UnsubscribeTeamAddedFlagged(OnCubesAdded);
    }

    [Inject] internal EntityEventHub ItemEventSource     { private get; set; }
    [Inject] internal TargetRegistry PlayerTargetChecker { private get; set; }
    [Inject] internal CubeCatalog    CubeWeights         { private get; set; }

    void OnCubesAdded(int shooterId, int targetId, FasterList<Cube> cubes, bool isAnInit)
    {
        // Only hits by the player on targets outside the player's group count.
        if (PlayerTargetChecker.IsPlayer(TargetType.Player, shooterId) && !PlayerTargetChecker.IsSameGroupAsPlayer(TargetType.Player, targetId))
        {
            uint weight = CalculateWeight(cubes);
            onCubeCount((int)weight);
        }
    }

    uint CalculateWeight(FasterList<Cube> cubes)
    {
        float total = 0f;

        for (int i = 0; i < cubes.Count; i++)
        {
            Cube cube = cubes[i];
            total += CubeWeights.GetWeight(cube.GetPersistentCubeData().cubeType);
        }

        // Rounded up, so a total weight of 2.1 is reported as 3. The cast to int in the caller
        // wraps above Int32.MaxValue.
        return (uint)Math.Ceiling(total);
    }
}
