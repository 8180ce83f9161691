/*
 * Runs the local player's cloak. Cloak module controllers and the power bar arrive as nodes
 * through Add and Remove. Activating a registered cloak module starts a routine that broadcasts
 * invisibility, fades the player out and drains power each frame. The cloak ends when power runs
 * out or a slot change involves the player; ending it broadcasts visibility and fades the player
 * back in. Fade durations and power cost come from stats that are loaded once the stats provider
 * has initialized.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Svelto.ServiceLayer;

using Svelto.Context;
using Svelto.ES;
using Svelto.IoC;

using Svelto.Tasks;

internal sealed class CloakEngine : INodeEngine<INode>, IWaitForFrameworkInitialization, IWaitForFrameworkDestruction
{
    /// <summary>
    /// Set by ApplyInvisibility and cleared by BecomeVisible; DrainPower's loop and DeactivateCloak
    /// both check it, so clearing it stops the drain on its next frame.
    /// </summary>
    bool isInvisible;
    /// <summary>
    /// Position in cloakModules of the module that last started the cloak; ConfigureCloakMaterial
    /// reads its material and DeactivateCloak switches it off.
    /// </summary>
    int activeModuleIndex;
    ITaskRoutine invisibilityTask;
    ITaskRoutine powerDrainTask;
    WeaponStatsData cloakStats;
    Simulation.IPowerBarDataComponent powerBar;
    TargetRegistry playerIdentity;
    TargetHierarchyMap targetIdMapper;
    BoardService cloakSettings;
    EntityEventHub targetEvents;
    NetworkSender networkEventBus;
    Svelto.ServiceLayer.IServiceRequestFactory serviceRequests;
    PlayerFadeService cloakVisuals;
    WeaponStatsProvider gameStatsProvider;
    /// <summary>
    /// Holds only modules of type CloakModule; the index passed to OnModuleActivated is used
    /// directly as a position in this list.
    /// </summary>
    List<IModuleController> cloakModules = new List<IModuleController>();

    public CloakEngine()
    {
    }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        // Both routines are allocated once here and restarted for each cloak; OnFrameworkDestroyed
        // removes the two registrations but keeps the routines.
        invisibilityTask = TaskRunner.Instance.AllocateNewTask();
        powerDrainTask = TaskRunner.Instance.AllocateNewTask();
        TargetEvents.SubscribeSlotChanged(OnSlotChanged);
        GameStatsProvider.WhenInitialized(OnStatsInitialized);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        TargetEvents.UnsubscribeSlotChanged(OnSlotChanged);
        GameStatsProvider.RemoveWhenInitialized(OnStatsInitialized);
    }

    [Inject]
    internal TargetRegistry PlayerIdentity
    {
        private get
        {
            return playerIdentity;
        }
        set
        {
            playerIdentity = value;
        }
    }

    [Inject]
    internal TargetHierarchyMap TargetIdMapper
    {
        private get
        {
            return targetIdMapper;
        }
        set
        {
            targetIdMapper = value;
        }
    }

    [Inject]
    internal BoardService CloakSettings
    {
        private get
        {
            return cloakSettings;
        }
        set
        {
            cloakSettings = value;
        }
    }

    [Inject]
    internal EntityEventHub TargetEvents
    {
        private get
        {
            return targetEvents;
        }
        set
        {
            targetEvents = value;
        }
    }

    [Inject]
    internal NetworkSender NetworkEventBus
    {
        private get
        {
            return networkEventBus;
        }
        set
        {
            networkEventBus = value;
        }
    }

    [Inject]
    internal IServiceRequestFactory ServiceRequests
    {
        private get
        {
            return serviceRequests;
        }
        set
        {
            serviceRequests = value;
        }
    }

    [Inject]
    internal PlayerFadeService CloakVisuals
    {
        private get
        {
            return cloakVisuals;
        }
        set
        {
            cloakVisuals = value;
        }
    }

    [Inject]
    internal WeaponStatsProvider GameStatsProvider
    {
        private get
        {
            return gameStatsProvider;
        }
        set
        {
            gameStatsProvider = value;
        }
    }

    /// <summary>
    /// A slot change where either id is the local player drops the cloak; e.g. ids (7, 3) with
    /// player 3 ends it.
    /// </summary>
    void OnSlotChanged(int firstId, int secondId)
    {
        if (PlayerIdentity.IsPlayer(TargetType.Player, firstId) || PlayerIdentity.IsPlayer(TargetType.Player, secondId))
        {
            DeactivateCloak();
        }
    }

    void OnStatsInitialized()
    {
        // Cloak timings and power cost come from the medium cloak module stats, which stay null
        // until the stats provider has initialized.
        WeaponSubCategory subCategory = new WeaponSubCategory(WeaponCategory.CloakModule, WeaponSize.Medium);
        cloakStats = GameStatsProvider.GetWeaponStats(subCategory);
    }

    public System.Type[] AcceptedNodes()
    {
        return new System.Type[]
        {
            typeof(ModuleNode2),
            typeof(Simulation.PowerBarNode)
        };
    }

    /// <summary>
    /// Cloak modules are subscribed for activation callbacks, and modules of other types are
    /// ignored. A power bar node replaces any earlier one, and DrainPower writes to that component.
    /// </summary>
    public void Add(INode node)
    {
        if (node is ModuleNode2)
        {
            ModuleNode2 moduleNode = (ModuleNode2)node;
            IModuleController module = moduleNode.moduleController;
            if (module.GetModuleType() == ModuleType.CloakModule)
            {
                cloakModules.Add(module);
                module.AddModuleLevelListener(OnModuleActivated);
            }
        }
        else if (node is Simulation.PowerBarNode)
        {
            powerBar = ((Simulation.PowerBarNode)node).powerBarDataComponent;
        }
    }
    public void Remove(INode node)
    {
        if (node is ModuleNode2)
        {
            ModuleNode2 moduleNode = (ModuleNode2)node;
            IModuleController module = moduleNode.moduleController;
            if (module.GetModuleType() == ModuleType.CloakModule)
            {
                cloakModules.Remove(module);
                module.RemoveModuleLevelListener(OnModuleActivated);
            }
        }
        else if (node is Simulation.PowerBarNode)
        {
            powerBar = null;
        }
    }

    /// <summary>
    /// Unlike ApplyInvisibility, this changes only the visuals of the given player, mapped to a
    /// target id first: no flag, power drain or broadcast.
    /// </summary>
    public void BeginInvisibility(int playerId)
    {
        int targetId = TargetIdMapper.GetStored(TargetType.Player, playerId);
        CloakVisuals.BeginFadeOut(cloakStats.toInvisibleDuration, targetId, ConfigureCloakMaterial);
    }

    public void EndInvisibility(int playerId)
    {
        int targetId = TargetIdMapper.GetStored(TargetType.Player, playerId);
        CloakVisuals.BeginFadeIn(cloakStats.toVisibleDuration, targetId);
    }

    /// <summary>
    /// Does nothing unless cloaked; otherwise shows the player again and switches the recorded
    /// module off.
    /// </summary>
    void DeactivateCloak()
    {
        if (isInvisible)
        {
            BecomeVisible();
            cloakModules[activeModuleIndex].SetActive(false);
        }
    }

    /// <summary>
    /// An overheated module cannot start the cloak and instead forces the player visible.
    /// </summary>
    void OnModuleActivated(ModuleType moduleType, int moduleIndex)
    {
        IModuleController module = cloakModules[moduleIndex];

        if (!module.IsOverheated())
        {
            invisibilityTask.Start(ApplyInvisibility(), true);
            activeModuleIndex = moduleIndex;
        }
        else
        {
            BecomeVisible();
        }
    }

    /// <summary>
    /// One-step routine: broadcast, set the flag, start the fade-out with the cloak material setup,
    /// then hand off to the per-frame drain.
    /// </summary>
    IEnumerator ApplyInvisibility()
    {
        NetworkEventBus.SendEvent(NetworkEvents.NetworkEvent.BroadcastInvisible, new CommandData(PlayerIdentity.GetPlayerId(), 5f));
        isInvisible = true;
        int targetId = TargetIdMapper.GetStored(TargetType.Player, PlayerIdentity.GetPlayerId());
        CloakVisuals.BeginFadeOut(cloakStats.toInvisibleDuration, targetId, ConfigureCloakMaterial);
        powerDrainTask.Start(DrainPower(), true);

        yield return null;
    }

    /// <summary>
    /// Fade service callback that gives the fading material the active module's shader and one of
    /// its textures, then sets two shader floats to fixed values.
    /// </summary>
    void ConfigureCloakMaterial(Material material)
    {
        Material moduleMaterial = cloakModules[activeModuleIndex].GetMaterial();
        material.shader = moduleMaterial.shader;
        material.SetTexture(ResourceStrings.Lookup(-700158945), moduleMaterial.GetTexture(ResourceStrings.Lookup(-700158945)));
        material.SetFloat(ResourceStrings.Lookup(-700158962), -0.6f);
        material.SetFloat(ResourceStrings.Lookup(-700158856), 0.024f);
    }

    /// <summary>
    /// Does not check isInvisible, so an overheated activation broadcasts visibility even when the
    /// player is not cloaked.
    /// </summary>
    void BecomeVisible()
    {
        NetworkEventBus.SendEvent(NetworkEvents.NetworkEvent.BroadcastVisible, new CommandData(PlayerIdentity.GetPlayerId(), 5f));
        isInvisible = false;
        int targetId = TargetIdMapper.GetStored(TargetType.Player, PlayerIdentity.GetPlayerId());
        CloakVisuals.BeginFadeIn(cloakStats.toVisibleDuration, targetId);
    }

    /// <summary>
    /// The power bar's own increment is paused while cloaked and restored when the loop ends.
    /// </summary>
    IEnumerator DrainPower()
    {
        float elapsed;
        powerBar.progressiveIncrementActive = false;
        elapsed = 0f;
        while (isInvisible && powerBar.powerValue > 0f)
        {
            elapsed += Time.deltaTime;
            // Cost is per second, scaled by frame time and clamped at zero. With manaCost 20 at
            // 0.02 s per frame, each frame takes 0.4, so 10 power lasts 25 frames.
            powerBar.powerValue = System.Math.Max(0f, powerBar.powerValue - cloakStats.manaCost * Time.deltaTime);
            yield return null;
        }
        powerBar.progressiveIncrementActive = true;
        // Ends the cloak when power ran out; if the flag was already cleared, this does nothing.
        DeactivateCloak();
        yield break;
    }
}
