using Mothership;
using UnityEngine;

public static partial class GameScenes
{
    // The garage's settings, controls, hint and tutorial views. The settings button shows the settings panel (its
    // panel-show listener hears the button's ShowAPanel); the panel holds the music, effects and master volume
    // sliders, the frame-rate limit toggle and target field, its OK and cancel buttons and the controls button,
    // whose click opens the controls remap screen (its row template and press-any-key prompt, its restore-defaults
    // button). The hint widget, its panel (with its label) hidden until a hint shows, and the hint list: one hint, shown from the
    // start until a cube is placed. The tutorial screen (hidden) with its close, video, play, pause and close-video
    // buttons. Each view hides itself at its start or on injection, but the tutorial's.
    static partial void BuildGarageSettings(GameObject root)
    {
        SettingsScreen settings = (SettingsScreen)EngineHost.AddSceneObject(root, typeof(SettingsScreen));
        GameObject show = new GameObject("SettingsButton");
        show.transform.parent = root.transform;
        show.AddComponent<UIPanelShowListener>().panel = settings.gameObject.AddComponent<UIPanel>();
        SettingsButton(show, show.transform, ButtonType.ShowAPanel);
        SettingsButton(new GameObject("SettingsOkButton"), settings.transform, ButtonType.SettingsOk);
        SettingsButton(new GameObject("SettingsCancelButton"), settings.transform, ButtonType.SettingsCancel);

        ControlsScreen controls = (ControlsScreen)EngineHost.AddSceneObject(root, typeof(ControlsScreen));
        GameObject open = new GameObject("ControlsButton");
        open.transform.parent = settings.transform;
        EventDelegate.Add(open.AddComponent<UIButton>().onClick, controls.Open);

        HintSystemWidget hints = (HintSystemWidget)EngineHost.AddSceneObject(root, typeof(HintSystemWidget));
        hints.HintLabel.transform.parent = hints.panelGameObject.transform;
        hints.panelGameObject.SetActive(false);
        HintSystemData data = (HintSystemData)EngineHost.AddSceneObject(root, typeof(HintSystemData));
        data.AllHints.Add(new Hint { DisplayAfterEvent = HintType.Always, DisplayUntilEvent = HintType.PlaceAnyCube, DisplayText = HintType.PlaceAnyCube.ToString() });

        TutorialVideoView tutorial = (TutorialVideoView)EngineHost.AddSceneObject(root, typeof(TutorialVideoView));
        tutorial.gameObject.SetActive(false);
        SettingsButton(new GameObject("TutorialCloseButton"), tutorial.transform, ButtonType.Close);
        SettingsButton(new GameObject("TutorialVideoButton"), tutorial.transform, ButtonType.ShowTutorialVideoOne);
        SettingsButton(tutorial.playButton, tutorial.transform, ButtonType.PlayVideo);
        SettingsButton(tutorial.pauseButton, tutorial.transform, ButtonType.PauseVideo);
        GameObject closeVideo = new GameObject("TutorialCloseVideoButton");
        closeVideo.transform.parent = tutorial.playerGUI.transform;
        SettingsButton(closeVideo, tutorial.transform, ButtonType.CloseVideo);
    }

    // a button that sends its type to the listener, under the listener's object unless it stands elsewhere
    static void SettingsButton(GameObject button, Transform listener, ButtonType type)
    {
        if (button.transform.parent == null) button.transform.parent = listener;
        UIGenericButtonBroadcaster broadcaster = button.AddComponent<UIGenericButtonBroadcaster>();
        broadcaster.listener = listener;
        broadcaster.buttonType = type;
    }
}
