using System;
using System.Linq;
using Mothership;
using UnityEngine;
using Xunit;

// Editing the robot: in the garage the player goes to build mode with the keys, and the editing keys reach
// the build-mode handlers the garage binds: the centre key moves the robot to the middle of the bay, a nudge key
// moves it one cell, the mirror key turns mirror mode on and the line key moves the mirror line half a cell, and
// with the paint tool the rotate key steps the brush back a colour (a premium player's palette wraps round), a
// click on the robot floods it with the brush's colour (saved when the player leaves build mode) and places no
// cube, and a click while the fill spreads undoes it.
namespace Tests.Garage
{
public class RobotEditTests : IDisposable
{
    const int GarageKey = -700118362, BuildModeKey = -700118394, CentreKey = -700111318, NudgeRightKey = -700111284;
    const int MirrorKey = -700111136, MirrorLineRightKey = -700111253, PaintToolKey = -700111309, RotateKey = -700111335;
    const int PlanetKey = -700118661, CubeSelectorKey = -700118679;

    readonly byte[] palette = GameServicesServer.State.ColorPalette;
    PlayerAccount account;

    public RobotEditTests()
    {
        GarageLogIn.Start();
    }

    public void Dispose()
    {
        GameServicesServer.State.ColorPalette = palette;
        CachedGameData.colorPalette = null;
        GameConnections.CloseAll();
    }

    /// <summary>
    /// A premium player with a palette of 16 colours, whose robot is a row of cubes from the bay's left edge,
    /// in build mode.
    /// </summary>
    IWorldGrid BuildModeWithARowOf(int cubes)
    {
        string user = "editing-" + Guid.NewGuid().ToString("N");
        account = GameServicesServer.State.AccountOf(user);
        account.PremiumSecondsLeft = 3600;
        GameServicesServer.State.ColorPalette = new byte[4 + 16 * 10];
        GameServicesServer.State.ColorPalette[0] = 16;
        CachedGameData.colorPalette = null;
        MachineModel robot = new MachineModel();
        for (int x = 2; x < 2 + cubes; x++)
        {
            robot.GetCubes().AddCube(new OrientationCodec { SessionId = 1, Position = new Byte3((byte)x, 0, 24) });
        }
        account.Slots[0].RobotData = robot.GetCompressedRobotData();
        GarageLogIn.LogIn(user);
        GarageRoot.WaitUntilOpen();
        GarageRoot.Press(GarageKey);
        GarageRoot.Press(BuildModeKey);
        return GarageRoot.Get<IWorldGrid>();
    }

    [Fact]
    public void TheEditingKeysCentreNudgeMirrorAndPaint()
    {
        IWorldGrid bay = BuildModeWithARowOf(2);
        Func<int[]> columns = () => bay.GetDirtyEntities().Select(c => (int)c.gridPosition.x).OrderBy(x => x).ToArray();

        GarageRoot.Press(CentreKey);
        Assert.Equal(new[] { 23, 24 }, columns());
        GarageRoot.Press(NudgeRightKey);
        Assert.Equal(new[] { 24, 25 }, columns());

        MirrorModeInput mirror = GarageRoot.Get<MirrorModeInput>();
        GarageRoot.Press(MirrorKey);
        GarageRoot.Press(MirrorLineRightKey);
        int column, side;
        mirror.GetMirrorLine(out column, out side);
        Assert.True(mirror.IsMirrored());
        Assert.Equal(1, side);

        GarageRoot.Press(PaintToolKey);
        GarageRoot.Press(RotateKey);
        Assert.Equal(15, GarageRoot.Get<ICubeHolder>().currentPaletteId);
    }

    [Fact]
    public void APaintFillColoursTheRobotAndAClickWhileItSpreadsUndoesIt()
    {
        IWorldGrid bay = BuildModeWithARowOf(4);
        PaintFillController fill = GarageRoot.Get<PaintFillController>();
        Func<int[]> colours = () => bay.GetDirtyEntities().Select(c => (int)c.PaletteIndex).Distinct().ToArray();
        // a cube picked in the cube selector (the paint tool's click places none), the robot in the bay's middle,
        // under the crosshair
        GarageRoot.Press(CubeSelectorKey);
        GameObject chassis = null;
        Assert.True(Frames.RunUntil(() => (chassis = GameObject.Find("chassis/buttonRoot")) != null, 5), "no button of the chassis");
        UIStandIn.Click(chassis);
        GarageRoot.Press(CentreKey);
        GarageRoot.Press(PaintToolKey);

        GarageRoot.Press(RotateKey);
        GarageRoot.Click(0);
        Assert.True(Frames.RunUntil(() => !fill.IsBusy(), 5), "the fill never ended");
        Assert.Equal(new[] { 15 }, colours());
        Assert.Equal(4, bay.GetDirtyEntities().Count());
        // leaving build mode saves the robot's colours: four cubes of colour 15
        GarageRoot.Press(PlanetKey);
        Assert.True(Frames.RunUntil(() => account.Slots[0].ColorData.SequenceEqual(new byte[] { 4, 0, 0, 0, 15, 15, 15, 15 }), 10), "the colours were never saved");
        GarageRoot.Press(BuildModeKey);
        GarageRoot.Press(PaintToolKey);

        GarageRoot.Press(RotateKey);
        GarageRoot.Click(0);
        Assert.True(fill.IsBusy());
        GarageRoot.Click(0);
        Assert.True(Frames.RunUntil(() => !fill.IsUndoing(), 5), "the undo never ended");
        Assert.Equal(new[] { 15 }, colours());
    }
}
}
