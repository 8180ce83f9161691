using DG.Tweening;
using Mothership;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ObserversLegacy;
using Svelto.Tasks;
using Svelto.Tasks.ExtraLean;
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Presents the tutorial video screen: playback, pause-aware progress, and showing the screen once
/// after the first level-up.
/// </summary>
internal sealed class TutorialScreenPresenter : IDependencyAware, IGuiScreen, Svelto.Context.IWaitForFrameworkDestruction, Svelto.ES.Legacy.IComponent
{
    private TutorialVideoView view;
    private bool openedOnFirstLevelUp;
    private MovieTexture currentMovie;
    private bool showOnNextMessage;
    private float progressDivisor = 164f;
    private float startTime;
    private float elapsedTime;
    private float pauseTime;
    private float videoLength;
    private Action onShow;
    private Action onHide;
    private GuiScreenManager screenManager;
    private IPlayerLevel playerLevel;
    private IEventDispatcher2 messenger;
    private static Action emptyShowHandler;
    private static Action emptyHideHandler;

    /// <summary>
    /// The listener delegates start with shared no-op handlers, so onShow and onHide can be called
    /// without a null check.
    /// </summary>
    public TutorialScreenPresenter()
    {
        if (emptyShowHandler == null)
        {
            emptyShowHandler = new Action(NoShowListener);
        }
        onShow = emptyShowHandler;
        if (emptyHideHandler == null)
        {
            emptyHideHandler = new Action(NoHideListener);
        }
        onHide = emptyHideHandler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddShowListener(Action listener)
    {
        onShow += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveShowListener(Action listener)
    {
        onShow -= listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddHideListener(Action listener)
    {
        onHide += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveHideListener(Action listener)
    {
        onHide -= listener;
    }

    void IDependencyAware.OnDependenciesInjected()
    {
    }

    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // On the first level change after install, the PlayerPrefs flag is set; reaching level 1
        // also schedules the screen for the next message.
        PlayerLevel.UnregisterOnPlayerLevelChanged(delegate(uint level)
        {
            if (PlayerPrefs.GetInt(ResourceStrings.Lookup(-700065136), 0) == 0)
            {
                if (level == 1u)
                {
                    showOnNextMessage = true;
                    openedOnFirstLevelUp = true;
                }
                PlayerPrefs.SetInt(ResourceStrings.Lookup(-700065136), 1);
                PlayerPrefs.Save();
            }
        });
        // OnMessageReceived unsubscribes itself, so the screen reacts to only one message.
        Messenger.AddListener(new Action(OnMessageReceived));
    }

    [Inject]
    internal GuiScreenManager ScreenManager
    {
        private get
        {
            return screenManager;
        }
        set
        {
            screenManager = value;
        }
    }

    [Inject]
    internal IPlayerLevel PlayerLevel
    {
        private get
        {
            return playerLevel;
        }
        set
        {
            playerLevel = value;
        }
    }

    [Inject]
    internal IEventDispatcher2 Messenger
    {
        private get
        {
            return messenger;
        }
        set
        {
            messenger = value;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public GuiScreens GetScreenType()
    {
        return GuiScreens.TutorialScreen;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.Default;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.OnlyEsc;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsBackgroundEnabled()
    {
        return true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsModal()
    {
        return false;
    }

    public void EnableBackground(bool enable)
    {
    }

    public void SetView(TutorialVideoView videoView)
    {
        view = videoView;
    }

    public void SetVideoLength(float length)
    {
        videoLength = length;
    }

    public ScreenResult GetNavigationConfig()
    {
        view.Show();
        return default(ScreenResult);
    }

    /// <summary>
    /// While a video is loaded, closing only stops the video and keeps the screen open.
    /// </summary>
    public bool Hide()
    {
        if (currentMovie != null)
        {
            StopVideo();
            view.HideVideoPlayer();
            return false;
        }
        return this.HideScreen();
    }

    public bool IsActive()
    {
        return !(view == null) && view.gameObject.activeSelf;
    }

    public void HandleButton(ButtonType button)
    {
        switch (button)
        {
            case ButtonType.Close:
                {
                    ScreenManager.SetScreenState(GuiScreens.None, GuiInputType.Hide);
                    break;
                }
            case ButtonType.ShowTutorialVideoOne:
                {
                    this.StartVideo(view.tutorialMovieOne, view.tutorialMovieOneAudio);
                    break;
                }
            case ButtonType.PauseVideo:
                {
                    pauseTime = Time.time;
                    view.PauseVideo();
                    break;
                }
            case ButtonType.PlayVideo:
                {
                    // Resuming moves the start time forward by the paused span, so the progress
                    // bar leaves out time spent paused.
                    if (pauseTime > 0f)
                    {
                        startTime += (Time.time - pauseTime);
                    }
                    pauseTime = 0f;
                    view.PlayVideo();
                    // A new progress loop is started because the previous one ends once the movie
                    // stops playing on pause.
                    TaskRunner.Instance.Run(this.ProgressUpdateRoutine(), true);
                    break;
                }
            case ButtonType.CloseVideo:
                {
                    this.StopVideo();
                    break;
                }
        }
    }

    public void StartVideo(MovieTexture movie, AudioClip audio)
    {
        // Ignored if the movie is already playing, so repeated clicks don't stack routines.
        if (!movie.isPlaying)
        {
            ResetProgress();
            view.ShowVideoPlayer(movie, audio);
            currentMovie = movie;
            view.PlayVideo();
            TaskRunner.Instance.Run(HideWhenFinishedRoutine(), true);
            TaskRunner.Instance.Run(ProgressUpdateRoutine(), true);
            onShow();
        }
    }

    public void StopVideo()
    {
        if (currentMovie != null)
        {
            view.StopVideo();
            currentMovie = null;
        }
        view.HideVideoPlayer();
        onHide();
    }

    private IEnumerator HideWhenFinishedRoutine()
    {
        // Waits through pauses as well as playback; it ends early once StopVideo clears
        // currentMovie.
        while (currentMovie != null && (currentMovie.isPlaying || pauseTime > 0f))
        {
            yield return null;
        }
        if (currentMovie != null)
        {
            StopVideo();
            if (openedOnFirstLevelUp)
            {
                ScreenManager.SetScreenState(GuiScreens.None, GuiInputType.Hide);
            }
        }
    }

    private IEnumerator ProgressUpdateRoutine()
    {
        while (currentMovie != null && currentMovie.isPlaying)
        {
            elapsedTime = (Time.time - startTime);
            // Progress is videoLength / 164 * elapsed seconds; with a 164 s video it is simply the
            // elapsed seconds.
            view.UpdateProgressBar(videoLength / progressDivisor * elapsedTime);
            yield return null;
        }
    }

    private void OnMessageReceived()
    {
        Messenger.RemoveListener(new Action(OnMessageReceived));
        if (showOnNextMessage)
        {
            ScreenManager.SetScreenState(GuiScreens.TutorialScreen, GuiInputType.Show);
        }
        showOnNextMessage = false;
    }

    private bool HideScreen()
    {
        // When the screen was opened automatically, the first close only reveals the info panel
        // and clears the flag.
        if (openedOnFirstLevelUp)
        {
            view.infoGUI.SetActive(true);
            openedOnFirstLevelUp = false;
            return false;
        }
        this.StopVideo();
        view.Hide();
        return true;
    }

    private void ResetProgress()
    {
        startTime = Time.time;
        elapsedTime = 0f;
        pauseTime = 0f;
        view.UpdateProgressBar(0f);
    }

    private static void NoShowListener()
    {
    }

    private static void NoHideListener()
    {
    }
}
