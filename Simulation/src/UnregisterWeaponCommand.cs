/*
 * Command that removes one player's weapon-related registrations. The player id arrives through
 * Inject, and Execute passes it to a helper that unregisters it from the weapon raycast container
 * and then from the activation, ammo, hit-assignment and damage-view services, each keyed by the
 * player target type. Dependencies come from property injection before the command runs.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed partial class UnregisterWeaponCommand : IInjectableCommand<int>, ICommand
{
    /// <summary>
    /// Player id supplied by Inject and read by Execute.
    /// </summary>
    private int playerId;
    private TargetHierarchyMap _uiService;
    private IntCounterMap _weaponStates;
    private NameIdRegistry _idRegistry;
    private TargetRegistry2 _shotTracker;
    private RigidbodyRegistry _ammoService;
    private ComponentAssignService _hitTracker;
    private BoardService _activationService;
    private WeaponRaycastContainer _raycastContainer;
    private TargetRegistry _teamService;
    private TargetViewRegistry _damageService;
    private EventBus _scoreService;
    private KeyedRegistry _playerAbilities;

    [Inject]
    public TargetHierarchyMap UiService
    {
        private get
        {
            return this._uiService;
        }
        set
        {
            this._uiService = value;
        }
    }

    [Inject]
    public IntCounterMap WeaponStates
    {
        private get
        {
            return this._weaponStates;
        }
        set
        {
            this._weaponStates = value;
        }
    }

    [Inject]
    public NameIdRegistry IdRegistry
    {
        private get
        {
            return this._idRegistry;
        }
        set
        {
            this._idRegistry = value;
        }
    }

    [Inject]
    public TargetRegistry2 ShotTracker
    {
        private get
        {
            return this._shotTracker;
        }
        set
        {
            this._shotTracker = value;
        }
    }

    [Inject]
    public RigidbodyRegistry AmmoService
    {
        private get
        {
            return this._ammoService;
        }
        set
        {
            this._ammoService = value;
        }
    }

    [Inject]
    public ComponentAssignService HitTracker
    {
        private get
        {
            return this._hitTracker;
        }
        set
        {
            this._hitTracker = value;
        }
    }

    [Inject]
    public BoardService ActivationService
    {
        private get
        {
            return this._activationService;
        }
        set
        {
            this._activationService = value;
        }
    }

    [Inject]
    public WeaponRaycastContainer RaycastContainer
    {
        private get
        {
            return this._raycastContainer;
        }
        set
        {
            this._raycastContainer = value;
        }
    }

    [Inject]
    public TargetRegistry TeamService
    {
        private get
        {
            return this._teamService;
        }
        set
        {
            this._teamService = value;
        }
    }

    [Inject]
    public TargetViewRegistry DamageService
    {
        private get
        {
            return this._damageService;
        }
        set
        {
            this._damageService = value;
        }
    }

    [Inject]
    public EventBus ScoreService
    {
        private get
        {
            return this._scoreService;
        }
        set
        {
            this._scoreService = value;
        }
    }

    [Inject]
    public KeyedRegistry PlayerAbilities
    {
        private get
        {
            return this._playerAbilities;
        }
        set
        {
            this._playerAbilities = value;
        }
    }

    /// <summary>
    /// Stores the id and returns the command itself, so callers can chain Inject(id).Execute(). If
    /// Inject has not run, the id stays at its default of 0.
    /// </summary>
    public ICommand Inject(int something)
    {
        this.playerId = something;
        return this;
    }

    public void Execute()
    {
        this.unregisterWeaponRaycast(this.playerId);
    }

    /// <summary>
    /// Every step after the first uses TargetType.Player with the same id, so entries under other
    /// target types with that id are left alone.
    /// </summary>
    private void unregisterWeaponRaycast(int a)
    {
        // The raycast container is keyed by the id alone, with no target type.
        this.RaycastContainer.UnregisterWeaponRaycast(a);
        this.ActivationService.Unregister(TargetType.Player, a);
        this.AmmoService.Unregister(TargetType.Player, a);
        this.HitTracker.Unassign(TargetType.Player, a);
        this.DamageService.UnregisterView(TargetType.Player, a);
    }
}
