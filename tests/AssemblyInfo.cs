// The engine stand-in keeps one running scene and one clock: tests take their turn.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
