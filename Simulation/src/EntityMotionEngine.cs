using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Groups player profiles by the value of GetRank, moves them each tick, and runs a timed opening
/// that lerps armor and shield from 0 to 1 before calling Spawn.
/// </summary>
internal sealed class EntityMotionEngine : INodeEngine, INodeEngine<INode>, ITickable
{
    [Inject]
    internal TargetRegistry TargetRegistry { private get; set; }

    [Inject]
    internal NetworkSender Dispatcher { private get; set; }

    private Dictionary<int, FasterList<IPlayerProfile>> profilesByPlayer = new Dictionary<int, FasterList<IPlayerProfile>>();
    private FasterList<IModuleController> shieldModules = new FasterList<IModuleController>();
    private FasterList<IPlayerProfile> openingProfiles = new FasterList<IPlayerProfile>();
    private FasterList<IPlayerProfile> finishedProfiles = new FasterList<IPlayerProfile>();

    /// <summary>
    /// Three passes run in a fixed order: move profiles, advance the openings, then retire finished
    /// ones. Removal is deferred to the last pass so the opening list is never changed while it is
    /// being walked.
    /// </summary>
    void ITickable.Tick(float deltaSec)
    {
        Dictionary<int, FasterList<IPlayerProfile>>.Enumerator enumerator = this.profilesByPlayer.GetEnumerator();
        while (enumerator.MoveNext())
        {
            FasterList<IPlayerProfile> current = enumerator.Current.Value;
            for (int i = 0; i < current.Count; i++)
            {
                IPlayerProfile profile = current[i];
                if (!profile.IsJumping() && profile.IsAlive())
                {
                    Vector3 velocity = profile.GetVelocity();
                    Vector3 position = profile.GetPosition();
                    // The 0.01 threshold is a squared distance, so the two vectors count as equal
                    // within 0.1 units.
                    if ((position - velocity).sqrMagnitude > 0.01f)
                    {
                        // The step is capped at 60 units per second. At 60 fps, Time.deltaTime is
                        // about 0.0167, which gives a step of 1 unit per frame.
                        Vector3 newVelocity = Vector3.MoveTowards(profile.GetVelocity(), profile.GetPosition(), 60f * Time.deltaTime);
                        profile.SetVelocity(newVelocity);
                    }
                    else
                    {
                        // Nothing in this method stops a profile from being queued twice. Only
                        // StartOpening setting alive to false keeps it out of this branch on later
                        // ticks.
                        this.StartOpening(profile);
                    }
                }
            }
        }
        for (int i = 0; i < this.openingProfiles.Count; i++)
        {
            IPlayerProfile profile = this.openingProfiles[i];
            // GetHealth holds the total duration and GetSpeed holds the start time stamped by
            // StartOpening. Both count in real seconds since startup.
            float duration = profile.GetHealth();
            float startTime = profile.GetSpeed();
            float delay = profile.GetStamina();
            if (Time.realtimeSinceStartup - startTime >= delay)
            {
                // Example: delay 1, duration 3, and 2 seconds elapsed gives t = (2 - 1) / (3 - 1)
                // = 0.5. Mathf.Lerp clamps t to 1 once the duration is passed. If duration equals
                // delay, the divisor is zero.
                float t = (Time.realtimeSinceStartup - startTime - delay) / (duration - delay);
                float value = Mathf.Lerp(0f, 1f, t);
                profile.SetArmor(value);
                profile.SetShield(value);
            }
            // This test is separate from the delay test, so on its last tick a profile can be set
            // to 1 and also be marked finished.
            if (Time.realtimeSinceStartup - startTime >= duration)
            {
                this.finishedProfiles.Add(profile);
            }
        }
        for (int i = 0; i < this.finishedProfiles.Count; i++)
        {
            IPlayerProfile profile = this.finishedProfiles[i];
            // Armor and shield drop back to 0 once the opening ends.
            profile.Spawn();
            profile.SetArmor(0f);
            profile.SetShield(0f);
            this.openingProfiles.Remove(profile);
        }
        this.finishedProfiles.Clear();
    }

    /// <summary>
    /// Handles a remote player's opening. It throws KeyNotFoundException if no profile was ever
    /// added under playerId. Only the first alive profile whose GetLives matches moduleIndex is
    /// opened.
    /// </summary>
    public void ApplyRotation(int playerId, int moduleIndex, Quaternion rotation)
    {
        FasterList<IPlayerProfile> list = this.profilesByPlayer[playerId];
        for (int i = 0; i < list.Count; i++)
        {
            IPlayerProfile profile = list[i];
            if (profile.IsAlive() && profile.GetLives() == moduleIndex)
            {
                this.StartOpening(profile);
                profile.SetRotation(rotation);
                break;
            }
        }
    }

    public Type[] AcceptedNodes()
    {
        return new Type[]
        {
            typeof(ModuleNode),
            typeof(ModuleNode2)
        };
    }

    /// <summary>
    /// Node types that are not recognised are ignored. Only shield modules are tracked and listened
    /// to.
    /// </summary>
    public void Add(INode node)
    {
        if (node is ModuleNode)
        {
            IPlayerProfile profile = (node as ModuleNode).playerProfile;
            int key = profile.GetRank();
            FasterList<IPlayerProfile> list;
            if (this.profilesByPlayer.TryGetValue(key, out list))
            {
                list.Add(profile);
            }
            else
            {
                this.profilesByPlayer[key] = new FasterList<IPlayerProfile>();
                this.profilesByPlayer[key].Add(profile);
            }
        }
        else if (node is ModuleNode2)
        {
            IModuleController module = (node as ModuleNode2).moduleController;
            if (module.GetModuleType() == ModuleType.ShieldModule)
            {
                this.shieldModules.Add(module);
                module.AddModuleLevelListener(new Action<ModuleType, int>(this.OnModuleLevelChanged));
            }
        }
    }

    public void Remove(INode node)
    {
        if (node is ModuleNode)
        {
            IPlayerProfile profile = (node as ModuleNode).playerProfile;
            int key = profile.GetRank();
            FasterList<IPlayerProfile> list;
            if (this.profilesByPlayer.TryGetValue(key, out list))
            {
                // The list is left in the dictionary even when it becomes empty, which is why
                // CanOpenShield also checks Count.
                list.Remove(profile);
            }
        }
        else if (node is ModuleNode2)
        {
            IModuleController module = (node as ModuleNode2).moduleController;
            if (module.GetModuleType() == ModuleType.ShieldModule)
            {
                this.shieldModules.Remove(module);
                // This removes the listener added in Add, because delegates built from the same
                // method and target compare as equal.
                module.RemoveModuleLevelListener(new Action<ModuleType, int>(this.OnModuleLevelChanged));
            }
        }
    }

    /// <summary>
    /// The start time is stored through SetSpeed, and the Tick loop later reads it back through
    /// GetSpeed.
    /// </summary>
    private void StartOpening(IPlayerProfile profile)
    {
        profile.SetCrouching(true);
        profile.SetJumping(true);
        profile.SetSpeed(Time.realtimeSinceStartup);
        profile.SetSprinting(true);
        profile.Reset();
        profile.SetAlive(false);
        this.openingProfiles.Add(profile);
    }

    /// <summary>
    /// Opens the local player's matching profiles and broadcasts each opening. Unlike
    /// ApplyRotation, this opens every match, not just the first.
    /// </summary>
    private void OnModuleLevelChanged(ModuleType type, int moduleIndex)
    {
        int playerId = this.TargetRegistry.GetPlayerId();
        if (this.CanOpenShield(type, moduleIndex, playerId))
        {
            FasterList<IPlayerProfile> list = this.profilesByPlayer[playerId];
            for (int i = 0; i < list.Count; i++)
            {
                IPlayerProfile profile = list[i];
                if (profile.IsAlive() && profile.GetLives() == moduleIndex)
                {
                    this.StartOpening(profile);
                    ShieldOpenEventArgs content = new ShieldOpenEventArgs(playerId, moduleIndex, profile.GetRotation());
                    this.Dispatcher.SendEvent(NetworkEvents.NetworkEvent.BroadcastOpenShield, content);
                }
            }
        }
    }

    private bool CanOpenShield(ModuleType type, int moduleIndex, int playerId)
    {
        // The index bounds check runs before the indexer and ContainsKey runs before the lookup.
        // Short-circuit evaluation keeps both safe, so the order must stay.
        return this.shieldModules.Count > moduleIndex && type == ModuleType.ShieldModule && this.shieldModules[moduleIndex].IsOverheated() && this.profilesByPlayer.ContainsKey(playerId) && this.profilesByPlayer[playerId].Count > 0;
    }
}
