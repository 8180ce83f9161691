using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The settings panel. It hands itself to the settings screen at its start and starts hidden; its
/// OK and Cancel buttons close the screen. Its volume sliders set the volumes as they move and
/// follow them; Cancel puts back the volumes it showed when it opened and the frame rate saved, OK
/// saves the volumes and the frame rate: its limit and the target typed in (the current one when
/// none is).
/// </summary>
public sealed class SettingsScreen : MonoBehaviour, IChainListener
{
    [Inject]
    internal SettingsScreenComponent Screen { private get; set; }

    [Inject]
    internal GuiScreenManager ScreenManager { private get; set; }

    [Inject]
    internal AudioVolumeSettings Volumes { private get; set; }

    [Inject]
    internal FrameRateSettings FrameRate { private get; set; }

    public UISlider musicVolume;
    public UISlider sfxVolume;
    public UISlider masterVolume;
    public UIToggle frameRateLimit;
    public UIInput frameRate;

    float[] _volumesAtOpen;

    void Start()
    {
        Screen.View = this;
        FrameRate.Load();
        frameRateLimit.value = FrameRate.IsFrameLimitEnabled();
        frameRate.value = FrameRate.GetFrameRate().ToString();
        ShowVolumes(Volumes.GetMusicVolume(), Volumes.GetSfxVolume(), Volumes.GetMasterVolume());
        Volumes.AddVolumesListener(ShowVolumes);
        EventDelegate.Add(musicVolume.onChange, () => Volumes.SetMusicVolume(musicVolume.value));
        EventDelegate.Add(sfxVolume.onChange, () => Volumes.SetSfxVolume(sfxVolume.value));
        EventDelegate.Add(masterVolume.onChange, () => Volumes.SetMasterVolume(masterVolume.value));
        Hide();
    }

    void OnEnable()
    {
        _volumesAtOpen = new float[] { musicVolume.value, sfxVolume.value, masterVolume.value };
    }

    public void Listen(object message)
    {
        if (!(message is ButtonType))
            return;

        ButtonType buttonType = (ButtonType)message;
        if (buttonType == ButtonType.SettingsOk)
        {
            int targetFPS;
            FrameRate.Save(frameRateLimit.value, int.TryParse(frameRate.value, out targetFPS) ? targetFPS : FrameRate.GetFrameRate());
            Volumes.SaveVolumes();
        }
        if (buttonType == ButtonType.SettingsCancel)
        {
            Volumes.SetVolumes(_volumesAtOpen[0], _volumesAtOpen[1], _volumesAtOpen[2]);
            frameRateLimit.value = FrameRate.IsFrameLimitEnabled();
            frameRate.value = FrameRate.GetFrameRate().ToString();
        }
        if (buttonType == ButtonType.SettingsOk || buttonType == ButtonType.SettingsCancel)
            ScreenManager.SetScreenState(GuiScreens.SettingsScreen, GuiInputType.Hide);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    void ShowVolumes(float music, float sfx, float master)
    {
        musicVolume.value = music;
        sfxVolume.value = sfx;
        masterVolume.value = master;
    }
}
