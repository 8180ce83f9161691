/*
 * Shows hints from a list, one at a time, in a widget. Initialize stores the list and the display
 * interval, then requests the saved completion flags. Ticking does nothing until those flags
 * arrive. HandleEvent activates, completes or pauses hints according to their after, until and
 * pause event types, and completions are saved straight away through a service request. When the
 * countdown runs out, the next eligible hint is chosen round-robin, filtered by whether it may
 * appear in the dropship, in multiplayer or in singleplayer.
 */
using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Ticker;
using UnityEngine;
using Utility;

internal sealed class HintController : IDependencyAware, ITickable, ITickableBase
{
    /// <summary>
    /// Hides a visible hint whenever a screen closes while input is still not allowed, and follows
    /// world switches. Until the first switch arrives, the controller treats the player as being in
    /// the dropship.
    /// </summary>
    void IDependencyAware.OnDependenciesInjected()
    {
        this.UiStateService.AddCloseListener(delegate()
        {
            if (!this.UiStateService.IsInputAllowed())
            {
                if (this.hintWidget != null && this.hintWidget.ShowingHint)
                {
                    this.hintWidget.HideHint();
                }
            }
        });
        this.WorldSwitchDispatcher.OnWorldJustSwitched += this.OnWorldJustSwitched;
        this.inDropship = true;
    }

    [Inject]
    public GuiScreenManager UiStateService
    {
        get
        {
            return this.uiStateService;
        }
        private set
        {
            this.uiStateService = value;
        }
    }

    [Inject]
    public Svelto.DataStructures.WeakReference<IEntitySystemContext> WorldContext
    {
        private get
        {
            return this.worldContext;
        }
        set
        {
            this.worldContext = value;
        }
    }

    [Inject]
    public IServiceRequestFactory RequestFactory
    {
        get
        {
            return this.requestFactory;
        }
        private set
        {
            this.requestFactory = value;
        }
    }

    [Inject]
    public GameStateProvider GameStateProvider
    {
        get
        {
            return this.gameStateProvider;
        }
        private set
        {
            this.gameStateProvider = value;
        }
    }

    [Inject]
    public IDispatchWorldSwitching WorldSwitchDispatcher
    {
        get
        {
            return this.worldSwitchDispatcher;
        }
        private set
        {
            this.worldSwitchDispatcher = value;
        }
    }

    /// <summary>
    /// The countdown advances only once flags are loaded, a widget and a non-empty hint list exist,
    /// and input is allowed, so time spent behind blocking screens does not count.
    /// </summary>
    public void Tick(float delta)
    {
        if (this.flagsLoaded)
        {
            if (!(this.hintWidget == null) && this.hints != null)
            {
                if (this.hints.Count != 0)
                {
                    if (this.UiStateService.IsInputAllowed())
                    {
                        this.timeUntilNextHint -= delta;
                        if (this.timeUntilNextHint <= 0f)
                        {
                            this.ShowNextHint();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each hint reacts to the event independently. The hint list must have been set by Initialize
    /// first.
    /// </summary>
    public void HandleEvent(HintType hintType)
    {
        for (int i = 0; i < this.hints.Count; i++)
        {
            this.HandleEvent(hintType, i);
        }
    }

    /// <summary>
    /// Only hints that are not completed, or that are marked NeverDisable, react. A matching
    /// after-event activates an inactive hint. It can also pull the countdown forward: with 10
    /// seconds left and an initial wait of 3, the countdown becomes 3. The countdown changes only
    /// if the hint may appear in the current mode and its wait is not negative.
    /// </summary>
    public void HandleEvent(HintType hintType, int index)
    {
        if (this.completedFlags[index] == 0 || this.hints[index].NeverDisable)
        {
            if (this.hints[index].DisplayAfterEvent == hintType)
            {
                if (!this.hints[index].IsActive || (this.hints[index].InitialWaitAfterBecomingAvailable >= 0f && this.hints[index].InitialWaitAfterBecomingAvailable < this.timeUntilNextHint))
                {
                    this.hints[index].IsActive = true;
                    if (this.IsShownInCurrentMode(index) && this.hints[index].InitialWaitAfterBecomingAvailable >= 0f)
                    {
                        this.timeUntilNextHint = this.hints[index].InitialWaitAfterBecomingAvailable;
                    }
                }
            }
            // Always can only activate a hint; it never completes or pauses one.
            if (hintType != HintType.Always)
            {
                // The until-event is checked before the pause event, so when both match the same
                // type the hint completes rather than pauses.
                if (this.hints[index].IsActive)
                {
                    if (this.IsShownInCurrentMode(index))
                    {
                        if (this.hints[index].DisplayUntilEvent == hintType)
                        {
                            if (this.currentHintIndex == index && this.hints[index].HideImmediatleyAfterCompleted)
                            {
                                this.hintWidget.HideHint();
                            }
                            // NeverDisable hints are never marked complete, so they keep coming
                            // back. Any other completion is saved at once.
                            if (!this.hints[index].NeverDisable)
                            {
                                this.completedFlags[index] = 1;
                                this.SaveFlags();
                            }
                        }
                        else if (this.hints[index].PauseAfterEvent == hintType)
                        {
                            if (this.currentHintIndex == index && this.hints[index].HideImmediatleyAfterCompleted)
                            {
                                this.hintWidget.HideHint();
                            }
                            // Pausing only deactivates the hint; its after-event can activate it
                            // again.
                            this.hints[index].IsActive = false;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true for any matching hint that is still incomplete or NeverDisable, whether or not
    /// it is active.
    /// </summary>
    public bool HasActiveHintOfType(HintType hintType)
    {
        for (int i = 0; i < this.hints.Count; i++)
        {
            if (this.hints[i].IsOfType(hintType))
            {
                if (this.completedFlags[i] == 0 || this.hints[i].NeverDisable)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns false while any live hint could still react to this type. That covers an inactive
    /// hint of the type, an active hint whose until-event is this type, and an active hint whose
    /// after-event is this type unless its pause event is Always.
    /// </summary>
    public bool IsTypeClear(HintType hintType)
    {
        for (int i = 0; i < this.hints.Count; i++)
        {
            if (this.completedFlags[i] == 0 || this.hints[i].NeverDisable)
            {
                if (!this.hints[i].IsActive)
                {
                    if (this.hints[i].IsOfType(hintType))
                    {
                        return false;
                    }
                }
                else
                {
                    if (this.hints[i].DisplayUntilEvent == hintType)
                    {
                        return false;
                    }
                    if (this.hints[i].PauseAfterEvent != HintType.Always)
                    {
                        if (this.hints[i].DisplayAfterEvent == hintType)
                        {
                            return false;
                        }
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// The list is copied only on the first call. Later calls keep that list but replace the
    /// interval and request the flags again.
    /// </summary>
    public void Initialize(List<Hint> hintList, float interval)
    {
        if (this.hints == null)
        {
            this.hints = new List<Hint>(hintList);
        }
        this.displayInterval = interval;
        this.LoadFlags();
    }

    /// <summary>
    /// Tries priority limits 0, 1, and so on up to highestPriority, so the lowest limit with an
    /// eligible hint wins. For example, with hints of priority 0 and 2 where only the priority-2
    /// hint is eligible, limits 0 and 1 fail and limit 2 selects it. If nothing qualifies, the
    /// countdown stays at or below zero, so every Tick tries again.
    /// </summary>
    private void ShowNextHint()
    {
        int num = 0;
        bool flag = false;
        while (!flag)
        {
            if (num > this.highestPriority)
            {
                break;
            }
            flag = this.TrySelectHint(num++);
        }
        if (!flag)
        {
            return;
        }
        this.hintWidget.ShowHint(this.hints[this.currentHintIndex]);
        this.hintRecorder.OnSelfShown(this.currentHintIndex);
        // The next wait covers the hint's time on screen plus the gap: an interval of 20 and a
        // duration of 5 wait 25 seconds.
        this.timeUntilNextHint = this.displayInterval + this.hintWidget.HintDuration;
        this.hints[this.currentHintIndex].TimeLastDisplayed = Time.time;
    }

    /// <summary>
    /// Moves currentHintIndex round-robin on from where the last search stopped and checks each
    /// hint once. The index stays on the match, or ends back where it started after a full lap with
    /// no match. A hint is eligible if it is active, within the priority limit, allowed in the
    /// current mode and not completed, and either its reshow time is negative or more than that
    /// time has passed since it was last shown.
    /// </summary>
    private bool TrySelectHint(int maxPriority)
    {
        int count = this.hints.Count;
        for (int i = 0; i < count; i++)
        {
            this.currentHintIndex++;
            if (this.currentHintIndex >= count)
            {
                this.currentHintIndex = 0;
            }
            try
            {
                if (this.hints[this.currentHintIndex].IsActive && this.hints[this.currentHintIndex].Priority <= maxPriority && this.IsShownInCurrentMode(this.currentHintIndex))
                {
                    if (this.completedFlags[this.currentHintIndex] == 0 || this.hints[this.currentHintIndex].NeverDisable)
                    {
                        if (this.hints[this.currentHintIndex].IndividualReshowTime < 0f)
                        {
                            return true;
                        }
                        float num = Time.time - this.hints[this.currentHintIndex].TimeLastDisplayed;
                        if (num > this.hints[this.currentHintIndex].IndividualReshowTime)
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
                // An exception while checking one hint is logged, and that hint is skipped.
                Utility.Console.Log("exception for " + this.currentHintIndex);
            }
        }
        return false;
    }

    /// <summary>
    /// Saved flags hold one byte per hint, by position, with 0 meaning not completed. A shorter
    /// saved list is padded with zeros, so hints added at the end start out incomplete. This method
    /// also records the highest priority and starts the countdown at the full interval. It attaches
    /// a recorder to the world context, but only once.
    /// </summary>
    private void OnFlagsLoaded(List<byte> flags)
    {
        this.flagsLoaded = true;
        this.completedFlags = flags;
        if (this.completedFlags.Count < this.hints.Count)
        {
            this.completedFlags.AddRange(new byte[this.hints.Count - this.completedFlags.Count]);
        }
        if (this.hints != null)
        {
            for (int i = 0; i < this.hints.Count; i++)
            {
                this.highestPriority = Mathf.Max(this.highestPriority, this.hints[i].Priority);
            }
            this.timeUntilNextHint = this.displayInterval;
            if (this.hintRecorder == null)
            {
                this.hintRecorder = new HintRecorder();
                this.WorldContext.Target.AddComponent(this.hintRecorder);
            }
        }
    }

    /// <summary>
    /// Dropship mode takes precedence. Otherwise a pending world switch counts as multiplayer, and
    /// anything else as singleplayer.
    /// </summary>
    private bool IsShownInCurrentMode(int index)
    {
        if (this.inDropship)
        {
            return this.hints[index].ShowInDropship;
        }
        if (WorldSwitcher.IsPendingSwitch())
        {
            return this.hints[index].ShowInMultiplayer;
        }
        return this.hints[index].ShowInSingleplayer;
    }

    private void LoadFlags()
    {
        IServiceRequest serviceRequest = this.RequestFactory.Create<HintFlagsLoadRequest>().SetAnswer(new ServiceAnswer<List<byte>>(this.OnFlagsLoaded));
        serviceRequest.Execute();
    }

    private void SaveFlags()
    {
        IServiceRequest serviceRequest = this.RequestFactory.Create<HintFlagsRequest, byte[]>(this.completedFlags.ToArray());
        serviceRequest.Execute();
    }

    private void OnWorldJustSwitched(bool isDropship)
    {
        this.inDropship = isDropship;
    }

    public List<Hint> hints;

    public HintSystemWidget hintWidget;

    private HintRecorder hintRecorder;

    private int highestPriority;

    /// <summary>
    /// Starts at -1 so the first round-robin step lands on index 0.
    /// </summary>
    private int currentHintIndex = -1;

    private float displayInterval;

    /// <summary>
    /// Indexed in parallel with hints; 1 marks a completed hint.
    /// </summary>
    private List<byte> completedFlags;

    private bool inDropship;

    private bool flagsLoaded;

    private float timeUntilNextHint;

    private GuiScreenManager uiStateService;

    private Svelto.DataStructures.WeakReference<IEntitySystemContext> worldContext;

    private IServiceRequestFactory requestFactory;

    private GameStateProvider gameStateProvider;

    private IDispatchWorldSwitching worldSwitchDispatcher;
}
