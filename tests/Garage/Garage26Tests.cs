using System.IO;
using Fabric;
using Svelto.IoC.Extensions.Context;
using UnityEngine;
using Xunit;

// Settings (job 26): the volumes the settings set in the garage are written to the player's preferences file
// when the garage's audio goes away, and the next start of the garage applies them to its sound groups.
namespace Tests.Garage
{
public class Garage26Tests
{
    public Garage26Tests()
    {
        EngineHost.Reset();
    }

    /// <summary>
    /// The garage's audio, bound as the garage binds it, on a scene object with its music and effect groups.
    /// </summary>
    static ContextContainer StartGarageAudio(out AudioVolumeSetter setter)
    {
        var container = new ContextContainer(new Tests.Svelto.ContainerTests.Notifier());
        container.Bind<IGroupSettingsStore>().AsSingle<SetVolumesMothership>();
        container.BindSelf<AudioVolumeSettings>();
        container.BindSelf<FloatPairBroadcaster>();
        GameObject audio = new GameObject("Audio");
        setter = audio.AddComponent<AudioVolumeSetter>();
        setter.musicGroupComp = audio.AddComponent<GroupComponent>();
        setter.afxGroupComp = audio.AddComponent<GroupComponent>();
        setter.voiceOverComp = audio.AddComponent<GroupComponent>();
        container.Inject<MonoBehaviour>(setter);
        EngineHost.RunFrames(1);
        return container;
    }

    [Fact]
    public void VolumesSetInTheGarageAreSavedAndAppliedAtTheNextStart()
    {
        AudioVolumeSetter first;
        ContextContainer container = StartGarageAudio(out first);
        container.Build<AudioVolumeSettings>().SetVolumes(0.25f, 0.75f, 1f);
        Assert.Equal(0.25f, first.musicGroupComp.Volume);
        first.gameObject.SetActive(false);

        string saved = File.ReadAllText(Path.Combine(EngineHost.DataDir, "PlayerPrefs.txt"));
        Assert.Contains("f\t" + ResourceStrings.Lookup(-700068327) + "\t0.25", saved);

        AudioVolumeSetter next;
        StartGarageAudio(out next);
        Assert.Equal(0.25f, next.musicGroupComp.Volume);
        Assert.Equal(0.75f, next.afxGroupComp.Volume);
    }
}
}
