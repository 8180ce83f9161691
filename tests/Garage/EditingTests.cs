using System;
using Svelto.ES.Legacy;
using Svelto.IoC.Extensions.Context;
using Svelto.Ticker;
using UnityEngine;
using Xunit;

// Editing the robot (job 7): the editing keys reach the build-mode handlers through the input engine and its
// editing plugin, wired as the garage wires them; the mirror key turns mirror mode on and the mirror line
// keys move the line, never past the bay's edge.
namespace Tests.Garage
{
public class EditingTests
{
    static readonly string MirrorKey = ResourceStrings.Lookup(-700111136);
    static readonly string MirrorLineRightKey = ResourceStrings.Lookup(-700111253);

    public EditingTests()
    {
        EngineHost.Reset();
    }

    /// <summary>
    /// The input engine with the garage's plugins, ticked by the frames, and the mirror handler in the
    /// engines root, over a bay 5 cells wide.
    /// </summary>
    static MirrorModeInput BindMirrorMode()
    {
        var container = new ContextContainer(new Tests.Svelto.ContainerTests.Notifier());
        container.Bind<ICursorMode>().AsSingle<CursorMode>();
        container.Bind<IWorldGrid>().AsSingle<MachineGrid>();
        container.BindSelf<DriveOptions>();
        container.BindSelf<MirrorModeInput>();
        container.Build<IWorldGrid>().SetActiveRegion(5, 5, 5);

        var enginesRoot = new EnginesRoot();
        var ticker = new DefaultTicker();
        var inputEngine = new InputEngine(container.Build<DriveOptions>(),
                                          new IInputPlugin[] { new CharacterInputPlugin(container.Build<ICursorMode>()),
                                                               new MouseInputPlugin(),
                                                               new InputEventRouter(),
                                                               new EditingInputPlugin() });
        enginesRoot.AddEngine(inputEngine);
        ticker.Add(inputEngine);
        MirrorModeInput mirror = container.Build<MirrorModeInput>();
        enginesRoot.AddComponent(mirror);
        return mirror;
    }

    static void Press(string action)
    {
        EngineHost.SetAxis(action, 1f);
        EngineHost.RunFrames(1);
        EngineHost.SetAxis(action, 0f);
        EngineHost.RunFrames(1);
    }

    [Fact]
    public void TheMirrorKeyTurnsMirrorModeOnAndTheLineKeysStopAtTheBaysEdge()
    {
        MirrorModeInput mirror = BindMirrorMode();

        Press(MirrorKey);
        for (int i = 0; i < 6; i++)
        {
            Press(MirrorLineRightKey);
        }

        Assert.True(mirror.IsMirrored());
        int column, side;
        mirror.GetMirrorLine(out column, out side);
        // The line moves in half cells: at most 4 from the middle of a 5-cell bay, two cells.
        Assert.Equal(2, column);
        Assert.Equal(0, side);
    }
}
}
