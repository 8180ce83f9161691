/*
 * Keeps one pooled particle effect per machine and plays it on request. Registration events create
 * an ActiveEffect for each id that the player filter rejects. That effect is anchored to the first
 * Rigidbody found under the machine and sized from its machine info, and removal events drop it.
 * SetData must run before any PlayEffect, because both the pool's factory and each Play read the
 * template from the shared _data. An entity-removed event stops an effect only while its playing
 * flag is still set, and framework destruction undoes the injected subscriptions and empties the
 * table.
 */
using Svelto.Tasks;
internal sealed class AlignmentRectifierEffectController : IDependencyAware, Svelto.Context.IWaitForFrameworkDestruction
{
    private Simulation.AlignmentRectifierData _data;
    private GameObjectPool _effectPool;
    private EntityEventHub _frameTicker;
    private EventBus _eventBus;
    private TargetRegistry _playerFilter;
    /// <summary>
    /// Keyed by player id; a second registration of the same id replaces the entry instead of
    /// throwing, because the indexer is used to store it.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, AlignmentRectifierEffectController.ActiveEffect> _effects = new System.Collections.Generic.Dictionary<int, AlignmentRectifierEffectController.ActiveEffect>();
    public AlignmentRectifierEffectController ()
    {
    }
    void IDependencyAware.OnDependenciesInjected ()
    {
        EventBus.RegisterOnPlayerRegistered(new System.Action<PlayerInfo>(OnPlayerRegistered));
        FrameTicker.SubscribeEntityRemoved(new System.Action<int>(OnEntityRemoved));
        EventBus.AddPlayerRemovedListener(new System.Action<BaseEventArgs>(OnPlayerRemoved));
    }
    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed ()
    {
        EventBus.UnregisterOnPlayerRegistered(new System.Action<PlayerInfo>(OnPlayerRegistered));
        FrameTicker.UnsubscribeEntityRemoved(new System.Action<int>(OnEntityRemoved));
        EventBus.RemovePlayerRemovedListener(new System.Action<BaseEventArgs>(OnPlayerRemoved));
        _effects.Clear();
    }
    [Svelto.IoC.Inject]
    internal GameObjectPool EffectPool
    {
        private get
        {
            return _effectPool;
        }
        set
        {
            _effectPool = value;
        }
    }
    [Svelto.IoC.Inject]
    internal EntityEventHub FrameTicker
    {
        private get
        {
            return _frameTicker;
        }
        set
        {
            _frameTicker = value;
        }
    }
    [Svelto.IoC.Inject]
    internal EventBus EventBus
    {
        private get
        {
            return _eventBus;
        }
        set
        {
            _eventBus = value;
        }
    }
    [Svelto.IoC.Inject]
    internal TargetRegistry PlayerFilter
    {
        private get
        {
            return _playerFilter;
        }
        set
        {
            _playerFilter = value;
        }
    }
    private void OnPlayerRemoved (BaseEventArgs args)
    {
        // Uses the same IsPlayer test as OnPlayerRegistered, so only ids that could have received
        // an entry are removed; removing an absent key does nothing.
        if (!PlayerFilter.IsPlayer(TargetType.Player, args.playerId))
        {
            _effects.Remove(args.playerId);
        }
    }
    public void ClearData (Simulation.AlignmentRectifierData data)
    {
        _data = null;
    }
    public void SetData (Simulation.AlignmentRectifierData data)
    {
        _data = data;
        // Assigning _data first matters, because CreateEffectObject reads
        // _data.particleEffectTemplate when the pool builds its three objects, all filed under the
        // template's name.
        EffectPool.Preallocate(_data.particleEffectTemplate.name, 3, new System.Func<UnityEngine.GameObject>(CreateEffectObject));
    }
    public void PlayEffect (int playerId)
    {
        AlignmentRectifierEffectController.ActiveEffect effect;
        // Ids with no registered entry are ignored silently.
        if (_effects.TryGetValue(playerId, out effect))
        {
            effect.Play(_data);
        }
    }
    private void OnEntityRemoved (int playerId)
    {
        AlignmentRectifierEffectController.ActiveEffect effect;
        // Stop goes through the view stored by Play, and only Play sets the playing flag, so this
        // check also keeps Stop from running before any Play.
        if (_effects.TryGetValue(playerId, out effect) && effect.IsPlaying())
        {
            effect.Stop();
        }
    }
    private void OnPlayerRegistered (PlayerInfo player)
    {
        if (!PlayerFilter.IsPlayer(TargetType.Player, player.playerId))
        {
            // Construction needs a Rigidbody somewhere under the machine object, because the
            // effect is parented to that body's object rather than to the machine root.
            _effects[player.playerId] = new AlignmentRectifierEffectController.ActiveEffect(player.profile.machineObject, player.profile.machineInfo, EffectPool);
        }
    }
    private UnityEngine.GameObject CreateEffectObject ()
    {
        return GameObjectPool.CreateGameObjectFromPrefab(_data.particleEffectTemplate);
    }
    private sealed class ActiveEffect
    {
        private UnityEngine.GameObject _rootObject;
        private GameObjectPool _pool;
        private Simulation.AlignmentRectifierEffectView _view;
        private float _size;
        private UnityEngine.Vector3 _center;
        private bool _isPlaying;
        private int _playCount;
        public ActiveEffect (UnityEngine.GameObject machine, MachineInfo machineInfo, GameObjectPool pool)
        {
            UnityEngine.Rigidbody body = machine.GetComponentInChildren<UnityEngine.Rigidbody>();
            _rootObject = body.gameObject;
            _pool = pool;
            ApplyMachineInfo(machineInfo);
        }
        public bool IsPlaying ()
        {
            return _isPlaying;
        }
        private void SetPlaying (bool isPlaying)
        {
            _isPlaying = isPlaying;
        }
        public void Play (Simulation.AlignmentRectifierData data)
        {
            // Takes an object from the pool under the template name, building one from the
            // template if the pool needs it; each Play replaces _view, so Stop reaches only the
            // latest view.
            UnityEngine.GameObject effectObject = _pool.Use(data.particleEffectTemplate.name, () => GameObjectPool.CreateGameObjectFromPrefab(data.particleEffectTemplate));
            effectObject.SetActive(true);
            _view = effectObject.GetComponent<Simulation.AlignmentRectifierEffectView>();
            effectObject.transform.parent = _rootObject.transform;
            effectObject.transform.localRotation = UnityEngine.Quaternion.identity;
            // _center is in the body object's local space and is set once from machine info, so
            // the effect sits at the machine's centre relative to its body.
            effectObject.transform.localPosition = _center;
            _view.SetSize(_size);
            _view.Play(_pool, data);
            SetPlaying(true);
            int playIndex = ++_playCount;
            // The playing flag clears after 10000 time units whatever the view is doing. A second
            // Play starts another timer, and only the timer of the latest Play clears the flag.
            TaskRunner.Instance.Run(new Svelto.Tasks.TimingOutTask(10000f, new System.Action(() => { if (playIndex == _playCount) SetPlaying(false); })).GetEnumerator(), true);
        }
        public void Stop ()
        {
            _view.Stop();
        }
        private void ApplyMachineInfo (MachineInfo machineInfo)
        {
            // Half the diagonal of the machine's bounds: a size of (4, 4, 2) has magnitude 6,
            // which gives a size of 3.
            _size = machineInfo.MachineSize.magnitude * 0.5f;
            _center = machineInfo.MachineCenter;
        }
    }
}
