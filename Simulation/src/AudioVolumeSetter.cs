/*
 * Through an injected settings store, applies stored volumes to three Fabric group components at
 * Start and saves the settings when disabled. Both steps are skipped when no store was injected.
 */
using Fabric;
using UnityEngine;

public sealed class AudioVolumeSetter: MonoBehaviour
{
    public GroupComponent musicGroupComp;
    public GroupComponent afxGroupComp;
    public GroupComponent voiceOverComp;

    void Start()
    {
        if (setVolumes != null)
        {
            setVolumes.InitializeAndSet(musicGroupComp, afxGroupComp, voiceOverComp);
        }
    }

    void OnDisable()
    {
        if (setVolumes != null)
        {
            setVolumes.SaveSettings();
        }
    }

    [Svelto.IoC.Inject]
    internal IGroupSettingsStore setVolumes { private get; set; }
}
