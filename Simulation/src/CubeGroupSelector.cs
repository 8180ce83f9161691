using System.Collections.Generic;

/// <summary>
/// Chooses which cubes to detach after damage. Results live in reused member lists, so a returned
/// list is only valid until the next call.
/// </summary>
sealed class CubeGroupSelector : IDependencyAware
{
    readonly System.Collections.Generic.Queue<BuildingNode> allCells =
        new System.Collections.Generic.Queue<BuildingNode>();

    readonly Svelto.DataStructures.FasterList<BuildingNode> allVisitedCells = new Svelto.DataStructures.FasterList<BuildingNode>();
    [Svelto.IoC.Inject]
    internal TargetViewRegistry Zones
    {
        private get { return zones; }
        set { zones = value; }
    }

    TargetViewRegistry zones;

    [Svelto.IoC.Inject]
    internal CubeCatalog CubeCatalog
    {
        private get { return cubeCatalog; }
        set { cubeCatalog = value; }
    }

    CubeCatalog cubeCatalog;

    [Svelto.IoC.Inject]
    internal CubeCountTracker Budget
    {
        private get { return budget; }
        set { budget = value; }
    }

    CubeCountTracker budget;

    readonly Svelto.DataStructures.FasterList<uint> groupRanges = new Svelto.DataStructures.FasterList<uint>();
    readonly Svelto.DataStructures.FasterList<Cube> selectedCubes = new Svelto.DataStructures.FasterList<Cube>();
    void IDependencyAware.OnDependenciesInjected() { grid = new DependencyResolver(CubeCatalog); }

    DependencyResolver grid;
    internal Svelto.DataStructures.FasterList<Cube> SelectGroupCubes(TargetType type, int id, int killerId, Svelto.DataStructures.FasterList<Cube> cubes)
    {
        // groupRanges is filled by the resolver as triples: start index into the returned list,
        // cube count, and a score compared against the threshold below.
        groupRanges.Clear();

        bool destroyedCubesContainPrimaryCore = false;
        var previousTilemap = grid.Resolve(cubes, groupRanges, ref destroyedCubesContainPrimaryCore);

        // Non-player targets get the resolver's list unchanged; the group filtering below applies
        // only to players.
        if (type != TargetType.Player) return previousTilemap;

        var prevMinNumberOfTypeCubes = Zones.GetView(type, id);
        uint prevScrapInCurrentTilemap = 0;
        // When a primary core was destroyed the threshold stays 0, so any group with a positive
        // third value can be kept.
        if (destroyedCubesContainPrimaryCore == false)
        {
            prevScrapInCurrentTilemap = Budget.GetMaxCubeCount(killerId);
            // Both subtractions are on a uint, so a total smaller than the costs wraps around to a
            // very large threshold instead of going negative.
            SubtractScraps(ref prevScrapInCurrentTilemap, cubes, previousTilemap);
        }

        uint prevScrapInRemovedNodes = prevScrapInCurrentTilemap;
        int prevIndex = -1;
        // Steps by 3 because each group takes three entries. Strict ">" keeps the first group on
        // ties.
        for (int k = 0; k < groupRanges.Count; k += 3)
        {
            if (groupRanges[k + 2] > prevScrapInRemovedNodes)
            {
                prevScrapInRemovedNodes = groupRanges[k + 2];
                prevIndex = k;
            }
        }

        // prevIndex stays -1 when no group beats the threshold; the full resolver list is then
        // returned.
        if (prevIndex != -1)
        {
            System.Collections.Generic.HashSet<Cube> dirtyClusters = prevMinNumberOfTypeCubes.GetDirtyEntities();
            selectedCubes.Clear();

            // Primary cubes are added once each; the isSelected flag blocks duplicates and marks
            // them for the expansion walk.
            if (destroyedCubesContainPrimaryCore == false)
            {
                System.Collections.Generic.HashSet<Cube>.Enumerator enumerator = dirtyClusters.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Cube cube = enumerator.Current;
                    if (cube.GetNode().isSelected == false)
                    {
                        selectedCubes.Add(cube);
                        cube.GetNode().isSelected = true;
                    }
                }
            }

            for (int i = 0; i < groupRanges.Count; i += 3)
            {
                uint position = groupRanges[i];
                uint end = position + groupRanges[i + 1];

                // Every group except the winner is queued for removal; the winner's cubes are
                // unmarked so they stay attached.
                if (i != prevIndex)
                    for (uint j = position; j < end; j++)
                        selectedCubes.Add(previousTilemap[(int)j]);
                else
                {
                    for (uint j = position; j < end; j++)
                        previousTilemap[(int)j].GetNode().isSelected = false;

                    // The walk starts at the winner's first cube, the entry at its start index.
                    if (destroyedCubesContainPrimaryCore == false)
                        ExpandChecker(previousTilemap[(int)groupRanges[i]].GetNode());
                }
            }

            return selectedCubes;
        }
        return previousTilemap;
    }

    /// <summary>
    /// Removes the scrap cost of both lists from the running total. Uint subtraction wraps on
    /// underflow.
    /// </summary>
    void SubtractScraps(ref uint tilemapScraps, Svelto.DataStructures.FasterList<Cube> originalCubes, Svelto.DataStructures.FasterList<Cube> currentCubes)
    {
        for (int i = 0; i < originalCubes.Count; i++)
            tilemapScraps -= CubeCatalog.GetCubeValue(originalCubes[i].GetPersistentCubeData().cubeType);

        for (int i = 0; i < currentCubes.Count; i++)
            tilemapScraps -= CubeCatalog.GetCubeValue(currentCubes[i].GetPersistentCubeData().cubeType);
    }

    /// <summary>
    /// Breadth-first walk that re-parents reachable, unselected nodes into a tree rooted at the
    /// given node. isLocked marks nodes already visited in this walk.
    /// </summary>
    void ExpandChecker(BuildingNode independentCubeGroup)
    {
        // The root has no parent, which makes it the top of the rebuilt hierarchy.
        independentCubeGroup.SetParent(null);
        independentCubeGroup.isLocked = true;

        allCells.Enqueue(independentCubeGroup);
        allVisitedCells.Add(independentCubeGroup);

        while (allCells.Count > 0)
        {
            BuildingNode cell = allCells.Dequeue();

            Svelto.DataStructures.FasterList<BuildingNode> adjacents = cell.GetChildren();

            for (int i = adjacents.Count - 1; i >= 0; i--)
            {
                BuildingNode adjacentCell = adjacents[i];

                if (adjacentCell.isLocked == false && adjacentCell.isSelected == false)
                {
                    adjacentCell.isLocked = true;
                    adjacentCell.SetParent(cell);

                    allCells.Enqueue(adjacentCell);
                    allVisitedCells.Add(adjacentCell);
                }
            }
        }

        // All locks are cleared after the walk so the next call starts clean; the shared lists are
        // reused between calls.
        for (int i = allVisitedCells.Count - 1; i >= 0; i--)
        {
            BuildingNode visitedCell = allVisitedCells[i];

            visitedCell.isLocked = false;
        }
        allVisitedCells.Clear();
    }

    uint GetNextLevelScrapsInTilemap(IWorldGrid entityView)
    {
        uint scraps = 0;

        System.Collections.Generic.HashSet<Cube> primaryCubes = entityView.GetDirtyEntities();

        foreach (Cube cube in primaryCubes)
        {
            scraps += CubeCatalog.GetCubeValue(cube.GetPersistentCubeData().cubeType);
        }

        return scraps;
    }
}
