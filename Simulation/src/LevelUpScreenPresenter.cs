/*
 * Drives the level-up screen. After popups finish or nodes unlock, it requests the level-up data,
 * builds one page per item unlocked at the new level and asks the unlock service to apply that
 * level. When the screen manager reports a close, it shows the screen at once if that work is
 * done, or waits up to 15 seconds behind a loading screen. Each Hide call then moves the widget
 * one step, through the item pages, the CPU increase and its ticking, and a final hide animation.
 * The screen is reported hidden only after that animation ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;

internal sealed class LevelUpScreenPresenter : IDependencyAware, IGuiScreen, IWaitForFrameworkDestruction, IComponent
{
    /// <summary>
    /// Start is used as the level number and unlock level, End as the CPU value shown, and Duration
    /// goes to the unlock service.
    /// </summary>
    private TimeWindow _levelUpData;
    private Mothership.LevelUpMothershipWidget _widget;
    private GameObject _loadingScreen;
    /// <summary>
    /// Index of the page on screen; pages run from the last index down to 0.
    /// </summary>
    private int _pageIndex;
    /// <summary>
    /// Set by the final hide animation so the next Hide call closes the widget and returns true.
    /// </summary>
    private bool _hideAnimationDone;
    private bool _cpuTickingDone;
    private uint _cpuGain;
    /// <summary>
    /// False while a request or unlock is pending; success, invalid data and failure each set it
    /// back to true.
    /// </summary>
    private bool _isPopupDone;
    private List<PageEntry> _pages = new List<PageEntry>();
    /// <summary>
    /// True while the CPU part shows, false once the first item page has opened.
    /// </summary>
    private bool _onCpuPage = true;

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        _widget = null;
        UnlockedItemsData.onNodesUnlocked -= OnNodesUnlocked;
        GuiInputService.RemoveCloseListener(OnScreenClosed);
        PopupService.Unsubscribe(OnPopupsDone);
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        UnlockedItemsData.onNodesUnlocked += OnNodesUnlocked;
        PopupService.Subscribe(OnPopupsDone);
        // Keeps only the latest gain, read whenever a CPU screen is shown.
        TaskTimer.AddCPUPowerListener(delegate(uint cpuGain)
        {
            _cpuGain = cpuGain;
        });
    }

    [Inject]
    public IServiceRequestFactory ServiceRequestFactory { private get; set; }

    [Inject]
    public GuiScreenManager GuiInputService { private get; set; }

    [Inject]
    public IUnlockedItemsData UnlockedItemsData { private get; set; }

    [Inject]
    public IGameObjectFactory GameObjectFactory { private get; set; }

    [Inject]
    public ICubeCatalog CubeCatalog { private get; set; }

    [Inject]
    public ICubeTypeCatalog LevelUpDataSource { private get; set; }

    [Inject]
    public NameCatalog UnlockedItemsProvider { private get; set; }

    [Inject]
    public InfoScreenPresenter ErrorPresenter { private get; set; }

    [Inject]
    public LevelUpUnlocker LevelUpUnlockService { private get; set; }

    [Inject]
    public CallbackList PopupService { private get; set; }

    [Inject]
    public IUintEventSource TaskTimer { private get; set; }

    public GuiScreens GetScreenType()
    {
        return GuiScreens.LevelUpScreen;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.OffScreen;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.AnyKeyClear;
    }

    public bool IsBackgroundEnabled()
    {
        return true;
    }

    public bool IsModal()
    {
        return false;
    }

    public void EnableBackground(bool enable)
    {
    }

    public bool IsPopupDone()
    {
        return _isPopupDone;
    }

    private void SetPopupDone(bool done)
    {
        _isPopupDone = done;
    }

    /// <summary>
    /// Each showing starts on the last page with ticking reset, so 3 pages open on index 2; without
    /// pages it goes straight to the CPU-only screen.
    /// </summary>
    public ScreenResult GetNavigationConfig()
    {
        _pageIndex = _pages.Count - 1;
        _cpuTickingDone = false;
        if (_pages.Count > 0)
        {
            _widget.ShowCubeUnlockedScreen(_pages[_pages.Count - 1].spriteName, _pages[_pages.Count - 1].title, OnFirstPageRequested);
        }
        else
        {
            _widget.ShowCPUOnlyUnlockedScreen(_cpuGain, _levelUpData.End, StartCpuTicking);
        }
        return ScreenResult.OpenScreen;
    }

    /// <summary>
    /// Returns true when the screen may close; while it is active, HandleHide keeps it open until
    /// the hide animation has run.
    /// </summary>
    public bool Hide()
    {
        if (IsActive())
        {
            return HandleHide();
        }
        return true;
    }

    public bool IsActive()
    {
        if (_widget == null)
        {
            return false;
        }
        return _widget.IsActive();
    }

    public void SetWidget(Mothership.LevelUpMothershipWidget widget)
    {
        _widget = widget;
    }

    public void ShowLevelUp()
    {
        if (_levelUpData.IsValid)
        {
            _widget.SetLevelNumber(_levelUpData.Start);
            GuiInputService.SetScreenState(GuiScreens.LevelUpScreen, GuiInputType.Show);
        }
    }

    /// <summary>
    /// Same request as RequestLevelUp, but returned as a task for the caller to run, and the popup
    /// flag is not reset.
    /// </summary>
    public ITask CreateLevelUpRequest()
    {
        ILoadLevelUpRequest request = ServiceRequestFactory.Create<ILoadLevelUpRequest>();
        request.SetAnswer(new ServiceAnswer<TimeWindow>(OnLevelUpReceived, OnRequestFailed));
        return request as ITask;
    }

    /// <summary>
    /// The listener removes itself, so it fires once per registration. While work is pending,
    /// keyboard input is blocked during the wait.
    /// </summary>
    private void OnScreenClosed()
    {
        GuiInputService.RemoveCloseListener(OnScreenClosed);
        if (!IsPopupDone())
        {
            GuiInputService.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
            ShowLoadingScreen();
            TaskRunner.Instance.Run(WaitForLevelUp(), true);
        }
        else
        {
            ShowLevelUp();
        }
    }

    /// <summary>
    /// With 3 pages, once the first page is open: index 2, then Hide shows 1, then 0, then closes
    /// the last page and shows the CPU increase. Calls during ticking do nothing; after ticking one
    /// call plays the hide animation and the call after it hides the widget.
    /// </summary>
    private bool HandleHide()
    {
        if (_hideAnimationDone)
        {
            _widget.Hide();
            _hideAnimationDone = false;
            return true;
        }
        // With no pages, the first call plays the hide animation and starts ticking when it ends.
        if (_pages.Count == 0 && !_cpuTickingDone)
        {
            _widget.PlayHideAimation(StartCpuTicking);
        }
        else if (!_onCpuPage)
        {
            if (_pageIndex > 0)
            {
                _pageIndex--;
                PageEntry page = _pages[_pageIndex];
                _widget.ShowNextPage(page.spriteName, page.title);
            }
            else
            {
                _widget.CloseLastPage(delegate
                {
                    if (_pageIndex == 0)
                    {
                        _onCpuPage = true;
                        _widget.ShowCpuIncreaseScreen(_cpuGain, _levelUpData.End, StartCpuTicking);
                    }
                });
            }
        }
        else if (_cpuTickingDone)
        {
            _widget.PlayHideAimation(delegate
            {
                _hideAnimationDone = true;
                GuiInputService.SetScreenState(GuiScreens.None, GuiInputType.Hide);
            });
        }
        return false;
    }

    public void RequestLevelUp()
    {
        SetPopupDone(false);
        ILoadLevelUpRequest request = ServiceRequestFactory.Create<ILoadLevelUpRequest>();
        request.SetAnswer(new ServiceAnswer<TimeWindow>(OnLevelUpReceived, OnRequestFailed));
        request.Execute();
    }

    /// <summary>
    /// Polls once per frame using real time, so time scaling does not stretch the 15 second limit.
    /// </summary>
    private IEnumerator WaitForLevelUp()
    {
        float startTime = Time.realtimeSinceStartup;
        float elapsed = 0f;
        bool timedOut = false;
        while (!IsPopupDone() && !timedOut)
        {
            if (elapsed < 15f)
            {
                yield return null;
            }
            else
            {
                timedOut = true;
            }
            elapsed = Time.realtimeSinceStartup - startTime;
        }
        DestroyLoadingScreen();
        // On success the screen's AnyKeyClear mode is restored; on timeout all shortcuts are
        // allowed again and an error is shown.
        if (!timedOut)
        {
            GuiInputService.SetShortCutMode(GetShortCutMode());
            ShowLevelUp();
        }
        else
        {
            GuiInputService.SetShortCutMode(ShortCutMode.AllShortCuts);
            ShowErrorMessage(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700070636));
        }
    }

    /// <summary>
    /// Both arguments are string-table keys localized here, together with a third looked-up key.
    /// </summary>
    private void ShowErrorMessage(string titleKey, string bodyKey)
    {
        ErrorPresenter.ShowError(new GenericErrorData(StringTableBase<StringTable>.Instance.GetString(titleKey), StringTableBase<StringTable>.Instance.GetString(bodyKey), StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700095459)), null));
    }

    private void DestroyLoadingScreen()
    {
        UnityEngine.Object.Destroy(_loadingScreen);
        _loadingScreen = null;
    }

    private void ShowLoadingScreen()
    {
        _loadingScreen = GameObjectFactory.Build(ResourceStrings.Lookup(-700104509));
        _loadingScreen.name = ResourceStrings.Lookup(-700070655);
        _loadingScreen.SetActive(true);
        _loadingScreen.GetComponent<GenericLoadingScreen>().text = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700104686));
    }

    /// <summary>
    /// Each trigger registers the close listener and starts a new request.
    /// </summary>
    private void OnPopupsDone()
    {
        GuiInputService.AddCloseListener(OnScreenClosed);
        RequestLevelUp();
    }

    private void OnNodesUnlocked(uint[] nodeIds)
    {
        GuiInputService.AddCloseListener(OnScreenClosed);
        RequestLevelUp();
    }

    private void OnFirstPageRequested()
    {
        _onCpuPage = false;
        _widget.OpenFirstPage();
    }

    private void StartCpuTicking()
    {
        _widget.StartCpuTicking(OnCpuTickingDone);
    }

    private void OnCpuTickingDone()
    {
        _cpuTickingDone = true;
    }

    /// <summary>
    /// Adds a page for each cube type whose player level equals Start, using catalog data for valid
    /// cubes and the name provider otherwise; types unknown to both are skipped. The popup flag
    /// stays false until the unlock service calls back.
    /// </summary>
    private void OnLevelUpReceived(TimeWindow levelUpData)
    {
        _levelUpData = levelUpData;
        if (_levelUpData.IsValid)
        {
            List<CubeInfo> cubeInfos = LevelUpDataSource.GetAllCubeTypes();
            // A new list, so that pages from an earlier level-up do not carry over.
            _pages = new List<PageEntry>();
            for (int i = 0; i < cubeInfos.Count; i++)
            {
                CubeInfo info = cubeInfos[i];
                if (info.playerLevel == _levelUpData.Start)
                {
                    PageEntry page;
                    if (CubeCatalog.IsCubeValid(info.ID))
                    {
                        CubeTypeData typeData = CubeCatalog.CubeTypeDataOf(info.ID);
                        page.spriteName = typeData.spriteName;
                        page.title = StringTableBase<StringTable>.Instance.GetString(typeData.nameStrKey);
                        _pages.Add(page);
                    }
                    else if (UnlockedItemsProvider.Contains(info.ID.ID))
                    {
                        string name;
                        string spriteName;
                        UnlockedItemsProvider.GetNames(info.ID.ID, out name, out spriteName);
                        page.spriteName = spriteName;
                        page.title = name;
                        _pages.Add(page);
                    }
                }
            }
            LevelUpUnlockService.UnlockLevel(_levelUpData.Start, _levelUpData.Duration, OnUnlockDone);
        }
        else
        {
            SetPopupDone(true);
        }
    }

    private void OnUnlockDone()
    {
        SetPopupDone(true);
    }

    /// <summary>
    /// Marks the work done so a waiting coroutine stops, then shows the standard error window.
    /// </summary>
    private void OnRequestFailed(ServiceBehaviour behaviour)
    {
        SetPopupDone(true);
        ErrorWindow.ShowStandardErrorWindow(behaviour);
    }

    private struct PageEntry
    {
        public string spriteName;
        public string title;
    }
}
