/*
 * Listens for shield state changes from dependency injection until framework teardown and turns
 * each change into audio. A change id is mapped through the UI hierarchy map to a registered team
 * base object, which gets the shield on or off sound. Which voice line plays, if any, depends on
 * whether the id belongs to the player's group.
 */
using System;
using Fabric;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

internal sealed class FusionShieldAudioHandler : IDependencyAware, IWaitForFrameworkDestruction
{
    private TargetHierarchyMap uiService;
    private ShieldEventSource shieldEvents;
    private CommandFactory2 entityFactory;
    private TargetRegistry teamService;
    private BoardService teamObjects;
    /// <summary>
    /// Event names are resolved once per instance, at construction.
    /// </summary>
    private string WELCOME_VO = AudioFabricEvent.Name(AudioFabricGameEvents.FusionShieldOnVO);
    private string GOODBYE_VO = AudioFabricEvent.Name(AudioFabricGameEvents.FusionShieldOffVO);
    private string GOODBYE_VO_ENEMY = AudioFabricEvent.Name(AudioFabricGameEvents.EnemyFusionShieldOffVO);
    private string SHIELD_ON = AudioFabricEvent.Name(AudioFabricGameEvents.FusionShieldOn);
    private string SHIELD_OFF = AudioFabricEvent.Name(AudioFabricGameEvents.FusionShieldOff);

    void IDependencyAware.OnDependenciesInjected()
    {
        this.ShieldEvents.AddListener(new Action<int, bool>(this.onShieldStateChanged));
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // A new delegate over the same method and instance compares equal to the one that was
        // added, so it identifies the listener to remove.
        this.ShieldEvents.RemoveListener(new Action<int, bool>(this.onShieldStateChanged));
    }

    [Inject]
    public TargetHierarchyMap UiService
    {
        private get
        {
            return this.uiService;
        }
        set
        {
            this.uiService = value;
        }
    }

    [Inject]
    public ShieldEventSource ShieldEvents
    {
        private get
        {
            return this.shieldEvents;
        }
        set
        {
            this.shieldEvents = value;
        }
    }

    [Inject]
    public CommandFactory2 EntityFactory
    {
        private get
        {
            return this.entityFactory;
        }
        set
        {
            this.entityFactory = value;
        }
    }

    [Inject]
    public TargetRegistry TeamService
    {
        private get
        {
            return this.teamService;
        }
        set
        {
            this.teamService = value;
        }
    }

    [Inject]
    public BoardService TeamObjects
    {
        private get
        {
            return this.teamObjects;
        }
        set
        {
            this.teamObjects = value;
        }
    }

    private void onShieldStateChanged(int id, bool isActive)
    {
        // The id is first translated through the UI map. That stored value, not the id, is the key
        // for looking up the team base object.
        int num = this.UiService.GetStored(TargetType.TeamBase, id);
        GameObject teamBaseObject = this.TeamObjects.GetRegisteredObject(TargetType.TeamBase, num);
        EventManager instance = EventManager.Instance;
        string str2;
        if (isActive)
        {
            str2 = this.SHIELD_ON;
        }
        else
        {
            str2 = this.SHIELD_OFF;
        }
        instance.PostEvent(str2, EventAction.PlaySound, null, teamBaseObject);
        // For the player's group, activation plays the welcome line and deactivation plays the
        // goodbye line. For other groups, only deactivation gets the enemy goodbye line, so an
        // enemy shield coming up plays just the on sound and no voice line.
        if (this.TeamService.IsPlayerGroup(id))
        {
            ServerStringCommand message = this.EntityFactory.Build<ServerStringCommand>();
            string name;
            if (isActive)
            {
                name = this.WELCOME_VO;
            }
            else
            {
                name = this.GOODBYE_VO;
            }
            message.Inject(name).Execute();
        }
        else if (!isActive)
        {
            this.EntityFactory.Build<ServerStringCommand>().Inject(this.GOODBYE_VO_ENEMY).Execute();
        }
    }
}
