using System;
using Svelto.IoC;

/// <summary>
/// Tracks the player's tier level from progress updates. uint.MaxValue means not loaded yet.
/// </summary>
internal sealed class TierRankTracker : IDependencyAware, ISelectionSource
{
  private static System.Collections.Generic.List<string> tierNames;
  private Action<uint> onLevelChanged;
  private uint level;
  private System.Collections.Generic.List<float> tierProgress;
  private System.Collections.Generic.List<uint> tierRequirements;
  private ITierData tierData;
  private ICubeStatsTracker progressSource;

  public TierRankTracker()
  {
    this.onLevelChanged = (Action<uint>) (value => { });
    // uint.MaxValue is the "unknown" sentinel that HasLoaded and AddSelectionListener check.
    this.level = uint.MaxValue;
  }

  void IDependencyAware.OnDependenciesInjected()
  {
    this.TierData.RegisterOnTierDataLoaded(new Action<System.Collections.Generic.List<float>, System.Collections.Generic.List<uint>, System.Collections.Generic.List<string>>(this.OnTierDataLoaded));
  }

  [Inject]
  public ITierData TierData
  {
    private get
    {
      return this.tierData;
    }
    set
    {
      this.tierData = value;
    }
  }

  [Inject]
  public ICubeStatsTracker ProgressSource
  {
    private get
    {
      return this.progressSource;
    }
    set
    {
      this.progressSource = value;
    }
  }

  public uint GetSelection()
  {
    return this.level;
  }

  public bool HasSelection()
  {
    return this.level != uint.MaxValue;
  }

  /// <summary>
  /// Tiers are 1-based, so tier 1 maps to tierNames[0]. Zero, or names not loaded yet, falls back
  /// to the number as text. A tier beyond the list throws.
  /// </summary>
  public static string GetTierName(uint a)
  {
    if (TierRankTracker.tierNames == null || a <= 0U)
      return a.ToString();
    return TierRankTracker.tierNames[(int) a - 1];
  }

  public static string LookupTierName(uint a)
  {
    if (TierRankTracker.tierNames == null || a <= 0U)
      return a.ToString();
    string str = TierRankTracker.tierNames[(int) a - 1];
    return str;
  }

  public string CurrentTierName()
  {
    return TierRankTracker.LookupTierName(this.GetSelection());
  }

  public void AddSelectionListener(Action<uint> a)
  {
    // A late subscriber gets the current level at once if it is known, so it does not wait for the
    // next change.
    this.onLevelChanged += a;
    if (this.level == uint.MaxValue)
      return;
    a(this.level);
  }

  public void RemoveSelectionListener(Action<uint> a)
  {
    this.onLevelChanged -= a;
  }

  private void OnTierDataLoaded(System.Collections.Generic.List<float> a, System.Collections.Generic.List<uint> b, System.Collections.Generic.List<string> g)
  {
    this.tierProgress = a;
    this.tierRequirements = b;
    // Names are static and shared. The latest load replaces them for every instance.
    TierRankTracker.tierNames = g;
    this.ProgressSource.AddProgressListener((Action<float, uint>) ((value, count) =>
    {
      if (this.tierProgress == null || this.tierRequirements == null || TierRankTracker.tierNames == null)
        return;
      uint newLevel = this.ComputeLevel(value, count);
      this.SetLevel(newLevel);
    }));
  }

  private void SetLevel(uint a)
  {
    // Repeated equal levels do not notify listeners.
    if (a == this.level)
      return;
    this.level = a;
    this.onLevelChanged(this.level);
  }

  /// <summary>
  /// Returns the first 1-based tier whose progress and requirement both cover the inputs. Past all
  /// tiers it returns the tier count. For example, with progress [10,20] and requirements [1,2],
  /// (15,1) gives 2. With no loaded data the result is 1.
  /// </summary>
  private uint ComputeLevel(float a, uint b)
  {
    if (this.tierProgress != null && this.tierRequirements != null)
    {
      uint num = 0;
      for (int index = 0; index < this.tierProgress.Count; ++index)
      {
        ++num;
        if (this.tierProgress[index] >= a && this.tierRequirements[index] >= b)
          return num;
      }
      return num;
    }
    return 1;
  }
}
