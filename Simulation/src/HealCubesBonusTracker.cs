/*
 * Batches heal reports into counts of healed cubes, grouped by enemy bot id and then by cube type
 * id. The first RecordHeal after an idle period starts a five-second countdown. Tick counts it
 * down and, when it reaches zero, sends one network event with the whole nested map and clears it.
 * The map is also flushed by an enumerator registered for world switching, which sends only when
 * the world is not active. A timer of -1 marks the idle state.
 */
using Svelto.Ticker;
using Svelto.DataStructures;
using Svelto.IoC;
using System.Collections.Generic;
using System.Collections;

internal sealed class HealCubesBonusTracker : IDependencyAware, ITickable
{
    /// <summary>
    /// Each cube adds one to its type's count. For example, two type-7 cubes for bot 3 on an empty
    /// map give {3: {7: 2}}. An empty list adds no entry but can still start the countdown.
    /// </summary>
    public void RecordHeal(int enemyBotMachineId, FasterList<Cube> cubes)
    {
        for (int i = 0; i < cubes.Count; i++)
        {
            var cube = cubes[i];
            Dictionary<uint, uint> hitsOnBotsDictionary = null;

            if (!_bonusCubesDictionaryPerEnemyPlayer.TryGetValue(enemyBotMachineId, out hitsOnBotsDictionary))
            {
                hitsOnBotsDictionary = new Dictionary<uint, uint>();
                _bonusCubesDictionaryPerEnemyPlayer.Add(enemyBotMachineId, hitsOnBotsDictionary);
            }

            var cubeTypeId = cube.GetPersistentCubeData().cubeType.ID;

            if (!hitsOnBotsDictionary.ContainsKey(cubeTypeId))
            {
                hitsOnBotsDictionary.Add(cubeTypeId, 0);
            }

            hitsOnBotsDictionary[cubeTypeId]++;
        }

        // Only an idle timer is restarted, so heals arriving mid-countdown join the same send
        // instead of delaying it.
        if (_timer < 0)
        {
            _timer = COOLDOWN;
        }
    }

    public void Tick(float deltaSec)
    {
        // A negative timer is idle and skipped. Once a countdown runs past zero it stays negative
        // until the next RecordHeal.
        if (_timer >= 0f)
        {
            _timer -= deltaSec;

            if (_timer <= 0f)
            {
                DispatchMessages();
            }
        }
    }

    /// <summary>
    /// Registered once as an enumerator in the switching list; it runs DispatchMessages at most
    /// once and then ends.
    /// </summary>
    IEnumerator ApplicationQuittingEnumerator()
    {
        if (!WorldSwitcher.IsWorldActive)
        {
            DispatchMessages();
        }

        yield break;
    }

    void DispatchMessages()
    {
        // An empty map sends nothing. The map is cleared only after SendEvent has been given it.
        if (_bonusCubesDictionaryPerEnemyPlayer.Count > 0)
        {
            Network.SendEvent(NetworkEvents.NetworkEvent.HealCubesBonusRequest, new NestedMapSerializer(_bonusCubesDictionaryPerEnemyPlayer));
            _bonusCubesDictionaryPerEnemyPlayer.Clear();
        }
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        WorldSwitching.OnWorldIsSwitching.Add(ApplicationQuittingEnumerator());
    }

    [Inject]
    public IDispatchWorldSwitching WorldSwitching
    {
        private get
        {
            return _dispatchWorldSwitching;
        }
        set
        {
            _dispatchWorldSwitching = value;
        }
    }

    [Inject]
    public CubeCatalog Timer
    {
        private get
        {
            return _cubeCatalog;
        }
        set
        {
            _cubeCatalog = value;
        }
    }

    [Inject]
    public NetworkSender Network
    {
        private get
        {
            return _networkSender;
        }
        set
        {
            _networkSender = value;
        }
    }

    private Dictionary<int, Dictionary<uint, uint>> _bonusCubesDictionaryPerEnemyPlayer = new Dictionary<int, Dictionary<uint, uint>>();
    private const float COOLDOWN = 5f;
    /// <summary>
    /// -1 means idle; RecordHeal sets COOLDOWN and Tick counts down from there.
    /// </summary>
    private float _timer = -1f;
    private IDispatchWorldSwitching _dispatchWorldSwitching;
    private CubeCatalog _cubeCatalog;
    private NetworkSender _networkSender;
}
