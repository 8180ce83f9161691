using System;
using System.IO;
using Fabric;
using UnityEngine;
using Xunit;

// Settings (job 26): the player logs in and sets the volumes in the garage; they are written to the player's
// preferences file when the garage's audio goes away, and at the next log-in the garage applies them to its
// sound groups.
namespace Tests.Garage
{
public class Garage26Tests : IDisposable
{
    public Garage26Tests()
    {
        GarageLogIn.Start();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    [Fact]
    public void VolumesSetInTheGarageAreSavedAndAppliedAtTheNextStart()
    {
        string user = "volumes-" + Guid.NewGuid().ToString("N");
        GarageLogIn.LogIn(user);
        AudioVolumeSetter audio = Tests.Social.GarageScene.Find<AudioVolumeSetter>();
        GarageRoot.Get<AudioVolumeSettings>().SetVolumes(0.25f, 0.75f, 1f);
        Assert.Equal(0.25f, audio.musicGroupComp.Volume);

        // the next log-in leaves the garage, whose audio saves the volumes as it goes
        GarageLogIn.LogIn(user);
        string saved = File.ReadAllText(Path.Combine(EngineHost.DataDir, "PlayerPrefs.txt"));
        Assert.Contains("f\t" + ResourceStrings.Lookup(-700068327) + "\t0.25", saved);
        audio = Tests.Social.GarageScene.Find<AudioVolumeSetter>();
        Assert.Equal(0.25f, audio.musicGroupComp.Volume);
        Assert.Equal(0.75f, audio.afxGroupComp.Volume);
    }
}
}
