/*
 * Holds the designer-edited hint list and display period and hands both to the injected
 * HintController on Start. Each Hint pairs authored settings with runtime fields marked
 * NonSerialized.
 */
using Svelto.IoC;
using UnityEngine;
using System;
using System.Collections.Generic;

// kept as monobehavior to make the designer's life easier
public sealed class HintSystemData : MonoBehaviour
{
    private HintController _hintSystem;

    [Inject]
    internal HintController hintSystem
    {
        private get { return _hintSystem; }
        set { _hintSystem = value; }
    }
    
    private void Start()
    {
        // The controller receives this List instance itself, not a copy.
        hintSystem.Initialize(AllHints, HintPeriod);
    }

    public List<Hint> AllHints = new List<Hint>();
    public float HintPeriod = 5f;
}

[Serializable]
public sealed class Hint
{
    public HintType DisplayAfterEvent;
    public HintType DisplayUntilEvent;
    /// <summary>
    /// Runtime-only state: Unity does not save it, so each load starts from the field initializers.
    /// </summary>
    [NonSerialized]
    public bool IsActive;
    public bool NeverDisable;
    public HintType PauseAfterEvent;
    public int Priority;
    [NonSerialized]
    public float TimeMadeAvailable;

    public string DisplayText = string.Empty;
    public bool HideImmediatleyAfterCompleted = true;
    public float IndividualReshowTime = -1f;
    public float InitialWaitAfterBecomingAvailable = -1f;
    public bool ShowInDropship = true;
    public bool ShowInMultiplayer = true;
    public bool ShowInSingleplayer = true;
    public string SoundEvent = string.Empty;
    [NonSerialized]
    public float TimeLastDisplayed = float.MinValue;

    public bool IsOfType(HintType hintType)
    {
        // True when hintType matches any of the three event fields.
        bool isType = (hintType == DisplayAfterEvent) || (hintType == DisplayUntilEvent) || (hintType == PauseAfterEvent);
        return isType;
    }
}
