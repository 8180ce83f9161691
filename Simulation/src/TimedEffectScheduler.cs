/*
 * Applies timed level changes to the cubes of targets and reverts them on cancel or after a fixed
 * expiry. Effects adjust each cube's EffectLevel and buffs adjust its BuffLevel. Both are applied
 * as soon as they are scheduled, stored under a float time key in one of two dictionaries, and
 * reverted by subtracting the same levels. Cancel calls look entries up by the time key the
 * schedule call settled on. Tick reverts and removes entries more than 4 seconds behind the
 * registry's elapsed time, and pooled PendingEffect records are reused throughout.
 */
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.Ticker;
using System.Collections.Generic;
using Utility;

internal sealed class TimedEffectScheduler : ITickable
{
  [Inject]
  public TargetViewRegistry CubeLookup { private get; set; }

  [Inject]
  public TargetRegistry ActivityChecker { private get; set; }

  [Inject]
  public TargetHierarchyMap PlayerTargets { private get; set; }

  /// <summary>
  /// Keyed by exact float time, so two entries can share a time only by one overwriting the other;
  /// the schedule methods shift the time to avoid that.
  /// </summary>
  readonly Dictionary<float, PendingEffect> effectsByTime =
      new Dictionary<float, PendingEffect>();
  readonly Dictionary<float, PendingEffect> buffsByTime =
      new Dictionary<float, PendingEffect>();

  /// <summary>
  /// Reused each tick to collect expired time keys, because the dictionaries cannot be changed
  /// while they are being enumerated.
  /// </summary>
  FasterList<float> failSafeRemovalTimeIDs = new FasterList<float>();
  EffectPool effectPool = new EffectPool();

  public void ScheduleEffect(DamageData damageData, TargetType targetType)
  {
    if (damageData.weaponParts.Count > 0)
    {
      // Advances readiness while its value is already a key. If advancing leaves the value
      // unchanged, the loop stops and the existing entry is overwritten. For example, if readiness
      // 3.0 is taken and one advance yields a free value, the effect is stored under that value.
      float time = damageData.GetReadiness();
      while (effectsByTime.ContainsKey(damageData.GetReadiness()))
      {
        damageData.AdvanceReadiness();
        if (time == damageData.GetReadiness())
        {
          break;
        }
        else
        {
          time = damageData.GetReadiness();
        }
      }

      // Modifiers are applied right after storing, so the stored list matches exactly what a later
      // cancel or expiry subtracts.
      effectsByTime[damageData.GetReadiness()] = effectPool.
        Rent().
        Setup(targetType, damageData.weaponParts);

      applyEffectModifiers(
        effectsByTime[damageData.GetReadiness()].modifiers,
        targetType,
        true);
    }
  }

  public void ScheduleEffect(ScheduledEffectRequest request, TargetType targetType)
  {
    float time = request.time;
    // Uses the same collision shift as above. Because it changes request.time itself, the caller's
    // request afterwards holds the key that a matching CancelEffect needs.
    while (effectsByTime.ContainsKey(request.time))
    {
      request.IncrementTime();
      if (time == request.time)
      {
        break;
      }
      else
      {
        time = request.time;
      }
    }
    PendingEffect pendingEffect = effectPool.Rent();
    pendingEffect.Target = targetType;
    // Gathers every chunk's Blocks and skips null or empty lists; an effect with no blocks is
    // still stored, and applying it changes nothing.
    for (int i = 0; i < request.GetChunks().Count; i++)
    {
      ChunkData chunkData = request.GetChunks()[i];
      if (chunkData.Blocks != null &&
          chunkData.Blocks.Count > 0)
      {
        pendingEffect.modifiers.AddRange(chunkData.Blocks);
      }
    }
    applyEffectModifiers(pendingEffect.modifiers, targetType, true);
    effectsByTime[request.time] = pendingEffect;
  }

  public void ScheduleBuff(TargetedSkillMessage message, TargetType targetType)
  {
    float time = message.duration;
    // Buffs resolve collisions against their own dictionary by extending the message's duration,
    // which then serves as the key.
    while (buffsByTime.ContainsKey(message.duration))
    {
      message.ExtendDuration();
      if (time == message.duration)
      {
        break;
      }
      else
      {
        time = message.duration;
      }
    }
    PendingEffect pendingBuff = effectPool.Rent();
    pendingBuff.Target = targetType;
    if (message.targets != null && message.targets.Count > 0)
    {
      pendingBuff.modifiers.AddRange(message.targets);
    }
    applyBuffModifiers(pendingBuff.modifiers, targetType, true);
    buffsByTime[message.duration] = pendingBuff;
  }

  public void ScheduleBuff(ScheduledEffectRequest request, TargetType targetType)
  {
    float time = request.time;
    while (buffsByTime.ContainsKey(request.time))
    {
      request.IncrementTime();
      if (time == request.time)
      {
        break;
      }
      else
      {
        time = request.time;
      }
    }
    PendingEffect pendingBuff = effectPool.Rent();
    pendingBuff.Target = targetType;
    for (int i = 0; i < request.GetChunks().Count; i++)
    {
      ChunkData chunkData = request.GetChunks()[i];
      // Buff requests take each chunk's Faces rather than its Blocks.
      if (chunkData.Faces != null &&
          chunkData.Faces.Count > 0)
      {
        pendingBuff.modifiers.AddRange(chunkData.Faces);
      }
    }
    applyBuffModifiers(pendingBuff.modifiers, targetType, true);
    buffsByTime[request.time] = pendingBuff;
  }

  /// <summary>
  /// Reverts and pools an effect only when the snapshot's slot maps to a player id that the
  /// activity checker confirms. An unknown readiness key only logs a warning, and other slots are
  /// ignored silently.
  /// </summary>
  public void CancelEffect(WeaponStateSnapshot snapshot, TargetType targetType)
  {
    if (PlayerTargets.Contains(TargetType.Player, snapshot.slotIndex))
    {
      int playerID = PlayerTargets.GetValue(TargetType.Player, snapshot.slotIndex);

      if (ActivityChecker.IsPlayer(TargetType.Player, playerID))
      {
        if (effectsByTime.ContainsKey(snapshot.GetReadiness()))
        {
          applyEffectModifiers(
            effectsByTime[snapshot.GetReadiness()].modifiers,
            targetType,
            false);

          // The levels are reverted before the record is pooled, because the next Rent clears its
          // modifier list.
          effectPool.Return(effectsByTime[snapshot.GetReadiness()]);
          effectsByTime.Remove(snapshot.GetReadiness());
        }
        else
        {
          Console.LogWarning(ResourceStrings.Lookup(-700157913));
        }
      }
    }
  }

  /// <summary>
  /// Makes the same checks as the snapshot overload, using the request's source id and time
  /// instead.
  /// </summary>
  public void CancelEffect(ScheduledEffectRequest request, TargetType targetType)
  {
    if (PlayerTargets.Contains(TargetType.Player, request.sourceId))
    {
      int playerID = PlayerTargets.GetValue(TargetType.Player, request.sourceId);

      if (ActivityChecker.IsPlayer(TargetType.Player, playerID))
      {
        if (effectsByTime.ContainsKey(request.time))
        {
          applyEffectModifiers(
            effectsByTime[request.time].modifiers,
            targetType,
            false
          );

          effectPool.Return(effectsByTime[request.time]);
          effectsByTime.Remove(request.time);
        }
        else
        {
          Console.LogWarning(ResourceStrings.Lookup(-700157913));
        }
      }
    }
  }

  /// <summary>
  /// Buff counterpart: the message's slot and duration select the entry, so the duration must be
  /// the value ScheduleBuff settled on.
  /// </summary>
  public void CancelBuff(TargetedSkillMessage message, TargetType targetType)
  {
    if (PlayerTargets.Contains(TargetType.Player, message.slot))
    {
      int playerID = PlayerTargets.GetValue(TargetType.Player, message.slot);

      if (ActivityChecker.IsPlayer(TargetType.Player, playerID))
      {
        if (buffsByTime.ContainsKey(message.duration))
        {
          applyBuffModifiers(
            buffsByTime[message.duration].modifiers,
            targetType,
            false
          );

          effectPool.Return(buffsByTime[message.duration]);
          buffsByTime.Remove(message.duration);
        }
        else
        {
          Console.LogWarning(ResourceStrings.Lookup(-700157940));
        }
      }
    }
  }

  public void CancelBuff(ScheduledEffectRequest request, TargetType targetType)
  {
    if (PlayerTargets.Contains(TargetType.Player, request.sourceId))
    {
      int playerID = PlayerTargets.GetValue(TargetType.Player, request.sourceId);

      if (ActivityChecker.IsPlayer(TargetType.Player, playerID))
      {
        if (buffsByTime.ContainsKey(request.time))
        {
          applyBuffModifiers(
            buffsByTime[request.time].modifiers,
            targetType,
            false
          );

          effectPool.Return(buffsByTime[request.time]);
          buffsByTime.Remove(request.time);
        }
        else
        {
          Console.LogWarning(ResourceStrings.Lookup(-700157940));
        }
      }
    }
  }

  /// <summary>
  /// Adds or subtracts each modifier's level on the owner of the cube at its position in the
  /// target's grid, and skips modifiers for targets with no registered view. The grid is looked up
  /// again only when the id differs from the previous modifier's, so ids 5, 5, 7 take two lookups
  /// while 5, 7, 5 take three.
  /// </summary>
  void applyEffectModifiers(
    FasterList<ChunkInfo> modifiers,
    TargetType targetType,
    bool apply)
  {
    // grid starts null, so the first usable modifier always triggers a lookup whatever previousID
    // holds.
    int previousID = 0;
    IWorldGrid grid = null;

    for (int i = 0; i < modifiers.Count; i++)
    {
      ChunkInfo modifier = modifiers[i];
      if (!CubeLookup.HasView(targetType, modifier.Id))
        continue;

      if (grid == null ||
          previousID != modifier.Id)
      {
        previousID = modifier.Id;
        grid = CubeLookup.GetView(targetType, previousID);
      }

      PlacementInfo placement = grid.GetChunkData(modifier.Position);

      if (apply)
      {
        placement.GetOwner().EffectLevel += modifier.Level;
      }
      else
      {
        placement.GetOwner().EffectLevel -= modifier.Level;
      }
    }
  }

  void applyBuffModifiers(
    FasterList<ChunkInfo> modifiers,
    TargetType targetType,
    bool apply)
  {
    IWorldGrid grid = null;
    int previousID = 0;

    for (int i = 0; i < modifiers.Count; i++)
    {
      ChunkInfo modifier = modifiers[i];
      if (!CubeLookup.HasView(targetType, modifier.Id))
        continue;

      if (grid == null || previousID != modifier.Id)
      {
        previousID = modifier.Id;
        grid = CubeLookup.GetView(targetType, previousID);
      }

      // Here a null grid skips the modifier, which the effect path does not check.
      if (grid != null)
      {
        PlacementInfo placement = grid.GetChunkData(modifier.Position);
        if (apply)
        {
          placement.GetOwner().BuffLevel += modifier.Level;
        }
        else
        {
          placement.GetOwner().BuffLevel -= modifier.Level;
        }
      }
    }
  }

  /// <summary>
  /// Expiry catches entries that were never cancelled: each is reverted once its time is more than
  /// 4 seconds behind the elapsed time, so an entry keyed 10 expires once elapsed time passes 14.
  /// </summary>
  public void Tick(float deltaSec)
  {
    failSafeRemovalTimeIDs.Clear();

    foreach (KeyValuePair<float, PendingEffect> keyValue in effectsByTime)
    {
      float time = keyValue.Key;
      PendingEffect pendingEffect = keyValue.Value;

      //== apply expiration time of 4 seconds for the buffs and debuffs
      if ((time + 4f) < MachineRegistry.GetElapsedSeconds())
      {
        failSafeRemovalTimeIDs.Add(time);

        applyEffectModifiers(
          pendingEffect.modifiers,
          pendingEffect.Target,
          false
        );
      }
    }

    foreach (KeyValuePair<float, PendingEffect> keyValue in buffsByTime)
    {
      float time = keyValue.Key;
      PendingEffect pendingBuff = keyValue.Value;

      //== apply expiration time of 4 seconds for the buffs and debuffs
      if ((time + 4f) < MachineRegistry.GetElapsedSeconds())
      {
        failSafeRemovalTimeIDs.Add(time);

        applyBuffModifiers(
          pendingBuff.modifiers,
          pendingBuff.Target,
          false
        );
      }
    }

    // Each collected time is pooled and removed from both dictionaries, whichever of them holds
    // that key.
    for (int i = 0; i < failSafeRemovalTimeIDs.Count; i++)
    {
      float time = failSafeRemovalTimeIDs[i];

      if (effectsByTime.ContainsKey(time))
      {
        effectPool.Return(effectsByTime[time]);
      }

      if (buffsByTime.ContainsKey(time))
      {
        effectPool.Return(buffsByTime[time]);
      }

      effectsByTime.Remove(time);
      buffsByTime.Remove(time);
    }
  }

  /// <summary>
  /// Pooled record of a target type and the modifiers applied for one scheduled entry.
  /// </summary>
  sealed class PendingEffect
  {
    public TargetType Target;
    /// <summary>
    /// Starts with capacity 32 and is cleared on each Rent, so it keeps its contents while sitting
    /// in the pool.
    /// </summary>
    public FasterList<ChunkInfo> modifiers = new FasterList<ChunkInfo>(32);

    public PendingEffect Setup(TargetType targetType, ICollection<ChunkInfo> newModifiers)
    {
      Target = targetType;
      modifiers.AddRange(newModifiers);
      return this;
    }
  }

  /// <summary>
  /// Stack-based pool that allocates 20 records up front and 10 more whenever it runs empty, so
  /// Rent always has a record to hand out; Return does not clear a record, but Rent does.
  /// </summary>
  sealed class EffectPool
  {
    Stack<PendingEffect> pool = new Stack<PendingEffect>();

    public EffectPool()
    {
      preallocate(20);
    }

    public PendingEffect Rent()
    {
      if (pool.Count == 0)
      {
        preallocate(10);
      }
      PendingEffect pendingEffect = pool.Pop();
      pendingEffect.modifiers.Clear();
      return pendingEffect;
    }

    public void Return(PendingEffect pendingEffect)
    {
      pool.Push(pendingEffect);
    }

    void preallocate(int count)
    {
      for (int i = 0; i < count; i++)
      {
        pool.Push(new PendingEffect());
      }
    }
  }
}
