using DG.Tweening;
using Mothership;
using Svelto.Command;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.Tasks;
using Svelto.Tasks.ExtraLean;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Animates a paint flood fill outward from one cube, one neighbour layer per step, and can undo it
/// layer by layer in reverse.
/// </summary>
internal sealed class PaintFillController
{
    public PaintFillProgressView progressView;
    private byte fillColorIndex;
    private PaletteColor fillColor;
    private HashSet<Cube> targetCubes = new HashSet<Cube>();
    private FasterList<Cube> currentFront = new FasterList<Cube>();
    private FasterList<Cube> nextFront = new FasterList<Cube>();
    private FasterList<Cube> remainingBatch = new FasterList<Cube>();
    private FasterList<Cube> recoloredBatch = new FasterList<Cube>();
    private FasterList<FasterList<Cube>> history = new FasterList<FasterList<Cube>>();
    private HashSet<Cube> visited = new HashSet<Cube>();
    private float stepInterval;
    private float stepTimer;
    private System.Action onFinished;
    private IWorldGrid cellGrid;
    private CubeVisibilityService colorApplier;
    private EditingToolState inputLocker;
    private bool busy;
    private bool undoing;
    private static System.Action emptyFinishedHandler;

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddFinishedListener(System.Action listener)
    {
        onFinished += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveFinishedListener(System.Action listener)
    {
        onFinished -= listener;
    }

    public PaintFillController()
    {
        if (emptyFinishedHandler == null)
        {
            emptyFinishedHandler = new System.Action(NoFinishedListener);
        }
        onFinished = emptyFinishedHandler;
    }

    [Inject]
    internal IWorldGrid CellGrid
    {
        private get
        {
            return cellGrid;
        }
        set
        {
            cellGrid = value;
        }
    }

    [Inject]
    internal CubeVisibilityService ColorApplier
    {
        get
        {
            return colorApplier;
        }
        private set
        {
            colorApplier = value;
        }
    }

    [Inject]
    internal EditingToolState InputLocker
    {
        get
        {
            return inputLocker;
        }
        private set
        {
            inputLocker = value;
        }
    }

    public bool IsBusy()
    {
        return busy;
    }

    private void SetBusy(bool value)
    {
        busy = value;
    }

    public bool IsUndoing()
    {
        return undoing;
    }

    private void SetUndoing(bool value)
    {
        undoing = value;
    }

    internal void StartFill(Byte3 position, byte colorIndex, PaletteColor color)
    {
        this.SetBusy(true);
        InputLocker.SetCursorLocked(IsBusy());
        stepTimer = 0f;
        fillColorIndex = colorIndex;
        fillColor = color;
        targetCubes.Clear();
        // The fill target is every dirty entity in the grid; completion is when the visited set
        // reaches that count.
        targetCubes.UnionWith(this.CellGrid.GetDirtyEntities());
        Cube startCube = this.CellGrid.GetChunkData(position).GetOwner();
        // CountSteps must run before the start cube is recoloured, because it clears visited and
        // the marker flags when it finishes.
        int steps = CountSteps(startCube);
        currentFront.Clear();
        // The previous colour is saved in previousPaletteColor/previousPaletteIndex before it is
        // overwritten so undo can restore it.
        startCube.previousPaletteColor = startCube.paletteColor;
        startCube.previousPaletteIndex = startCube.PaletteIndex;
        startCube.paletteColor = color;
        startCube.PaletteIndex = colorIndex;
        currentFront.Add(startCube);
        ColorApplier.PaintCubes(currentFront);
        startCube.GetNode().isVisited = true;
        visited.Add(startCube);
        // The whole fill takes about 1.5 s, e.g. 10 steps gives one step every 0.15 s.
        stepInterval = 1.5f / (float)steps;
        progressView.ShowProgressBar(steps);
    }

    internal void Tick()
    {
        stepTimer += Time.deltaTime;
        if (stepTimer > stepInterval)
        {
            stepTimer = 0f;
            Step(currentFront);
            progressView.StepForward();
        }
    }

    internal void BeginUndo()
    {
        // Undo works only during a running fill; the in-flight front is pushed so it is restored
        // too.
        if (this.IsBusy())
        {
            this.SetBusy(false);
            this.SetUndoing(true);
            history.Add(currentFront);
            // The total undo animation takes about 0.25 s however many layers there are.
            float delay = 0.25f / (float)history.Count;
            TaskRunner.Instance.Run(UndoAnimation(delay), true);
        }
    }

    private IEnumerator UndoAnimation(float delay)
    {
        // Layers are restored newest first, each to the colour it had before the fill.
        for (int index = this.history.Count - 1; index >= 0; index--)
        {
            for (int cellIndex = 0; cellIndex < this.history[index].Count; cellIndex++)
            {
                this.history[index][cellIndex].PaletteIndex = this.history[index][cellIndex].previousPaletteIndex;
                this.history[index][cellIndex].paletteColor = this.history[index][cellIndex].previousPaletteColor;
            }
            this.ColorApplier.PaintCubes(this.history[index]);
            this.progressView.StepBackward();
            yield return new WaitForSeconds(delay);
        }
        HashSet<Cube>.Enumerator enumerator = this.visited.GetEnumerator();
        while (enumerator.MoveNext())
        {
            enumerator.Current.GetNode().isVisited = false;
        }
        this.history.Clear();
        this.progressView.ClearProgressBar();
        this.SetUndoing(false);
        this.InputLocker.SetCursorLocked(this.IsUndoing());
    }

    private void Step(Svelto.DataStructures.FasterList<Cube> front)
    {
        // The front is recorded before expanding, and the history holds every layer in order for
        // undo.
        this.history.Add(front);
        this.currentFront = this.ExpandFront(this.currentFront);
        this.FillDisconnected(front);
        if (this.visited.Count >= this.targetCubes.Count)
        {
            // onFinished is raised both before and after cleanup, so listeners run twice per
            // completed fill.
            this.onFinished();
            HashSet<Cube>.Enumerator enumerator = this.visited.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.GetNode().isVisited = false;
            }
            this.visited.Clear();
            this.currentFront.Clear();
            this.history.Clear();
            this.progressView.ClearProgressBar();
            this.onFinished();
            this.SetBusy(false);
            this.InputLocker.SetCursorLocked(IsBusy());
        }
    }

    private FasterList<Cube> ExpandFront(Svelto.DataStructures.FasterList<Cube> front)
    {
        this.nextFront.Clear();
        for (int i = 0; i < front.Count; i++)
        {
            this.CollectNeighbours(front[i].gridPosition, this.nextFront);
        }
        this.RecolorNextFront();
        this.ColorApplier.PaintCubes(this.recoloredBatch);
        for (int j = 0; j < this.nextFront.Count; j++)
        {
            this.nextFront[j].GetNode().isVisited = true;
            this.visited.Add(this.nextFront[j]);
        }
        // A copy is returned because nextFront is reused on the next expansion.
        return new FasterList<Cube>(this.nextFront);
    }

    private void RecolorNextFront()
    {
        this.recoloredBatch.Clear();
        for (int i = 0; i < this.nextFront.Count; i++)
        {
            // Only cubes whose colour actually changes are sent to the applier, but every cube
            // gets its colour saved and overwritten.
            if (this.nextFront[i].PaletteIndex != this.fillColorIndex)
            {
                this.recoloredBatch.Add(this.nextFront[i]);
            }
            this.nextFront[i].previousPaletteColor = this.nextFront[i].paletteColor;
            this.nextFront[i].previousPaletteIndex = this.nextFront[i].PaletteIndex;
            this.nextFront[i].paletteColor = this.fillColor;
            this.nextFront[i].PaletteIndex = this.fillColorIndex;
        }
    }

    private void FillDisconnected(Svelto.DataStructures.FasterList<Cube> front)
    {
        // Once the front dies out and target cubes remain unreached, those disconnected cubes are
        // all filled in one step.
        if (front.Count == 0 && this.visited.Count < this.targetCubes.Count)
        {
            this.targetCubes.ExceptWith(this.visited);
            this.remainingBatch.Clear();
            HashSet<Cube>.Enumerator enumerator = this.targetCubes.GetEnumerator();
            while (enumerator.MoveNext())
            {
                Cube current = enumerator.Current;
                current.GetNode().isVisited = true;
                this.remainingBatch.Add(current);
                current.previousPaletteColor = current.paletteColor;
                current.previousPaletteIndex = current.PaletteIndex;
                current.paletteColor = this.fillColor;
                current.PaletteIndex = this.fillColorIndex;
            }
            this.ColorApplier.PaintCubes(this.remainingBatch);
            this.visited.UnionWith(this.targetCubes);
            this.targetCubes.UnionWith(this.visited);
        }
    }

    private void CollectNeighbours(Byte3 position, Svelto.DataStructures.FasterList<Cube> result)
    {
        for (int i = 0; i < CubeFaceExtensions2.GetSix(); i++)
        {
            Byte3 neighbourPosition = position + (Byte3)BoundsCalculator.FaceToDirection((CubeFace)i);
            PlacementInfo placement = this.CellGrid.GetChunkData(neighbourPosition);
            // The marker flag prevents revisiting, and the Contains check removes duplicates
            // reached from two front cubes in the same layer.
            if (placement != null && !result.Contains(placement.GetOwner()) && !placement.GetOwner().GetNode().isVisited)
            {
                result.Add(placement.GetOwner());
            }
        }
    }

    /// <summary>
    /// Dry-runs the breadth-first expansion to count layers for pacing and the progress bar, then
    /// resets all marks.
    /// </summary>
    private int CountSteps(Cube startCube)
    {
        this.nextFront.Clear();
        this.currentFront.Clear();
        this.currentFront.Add(startCube);
        startCube.GetNode().isVisited = true;
        this.visited.Add(startCube);
        int steps = 1;
        while (this.visited.Count < this.targetCubes.Count)
        {
            for (int i = 0; i < this.currentFront.Count; i++)
            {
                this.CollectNeighbours(this.currentFront[i].gridPosition, this.nextFront);
            }
            for (int j = 0; j < this.nextFront.Count; j++)
            {
                this.nextFront[j].GetNode().isVisited = true;
                this.visited.Add(this.nextFront[j]);
            }
            this.currentFront.Clear();
            this.currentFront.AddRange(this.nextFront);
            this.nextFront.Clear();
            // Disconnected cubes count as one extra step, matching FillDisconnected.
            if (this.currentFront.Count == 0 && this.visited.Count < this.targetCubes.Count)
            {
                this.visited.UnionWith(this.targetCubes);
            }
            steps++;
        }
        HashSet<Cube>.Enumerator enumerator = this.visited.GetEnumerator();
        while (enumerator.MoveNext())
        {
            enumerator.Current.GetNode().isVisited = false;
        }
        this.visited.Clear();
        this.currentFront.Clear();
        this.nextFront.Clear();
        return steps;
    }

    private static void NoFinishedListener()
    {
    }
}
