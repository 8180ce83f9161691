/*
 * Recomputes the maximum fusion-tower values for both sides and pushes them to
 * ShieldView.UpdateMaxProtoniumAmount. Each side's value is a master-mode sample scaled by a
 * multiplier that grows with elapsed game time, plus a bonus looked up by that side's kill count.
 * The values are recomputed on every kill, on every FusionTower target change and every five
 * seconds from Tick.
 */
using Svelto.IoC;
using Svelto.Ticker;

class FusionTowerStatsEngine : IDependencyAware, ITickable
{
    int _enemyTowerIndex;
    int _friendlyTowerIndex;
    int _enemyKills;
    int _friendlyKills;
    float _ticker;

    [Inject] internal EventBus EventBus { private get; set; }
    [Inject] internal TargetRegistry TargetStats { private get; set; }
    [Inject] internal MasterMode StatsProvider { private get; set; }
    [Inject] internal GameTimeProvider SpeedSource { private get; set; }
    [Inject] internal ProtonivityUpdater ShieldView { private get; set; }

    public void OnDependenciesInjected()
    {
        EventBus.AddTargetChangedListener(OnTargetChanged);
        EventBus.AddKillListener((BaseEventArgs args) =>
        {
            // Kills whose playerId is in the local player's group count as friendly; all others
            // count as enemy.
            if (TargetStats.IsSameGroupAsPlayer(TargetType.Player, args.playerId))
            {
                _friendlyKills++;
            }
            else
            {
                _enemyKills++;
            }

            RequestMatchModeCommand();
        });
    }

    void OnTargetChanged(TargetChangedEvent targetChanged)
    {
        if (targetChanged.targetType == TargetType.FusionTower)
        {
            BuildShieldHp();
            RequestMatchModeCommand();
        }
    }
    
    void BuildShieldHp()
    {
        // Groups 0 and 1 are checked. Each side's sample index is the number of fusion towers in
        // its group, and both indices are 0 until the first FusionTower change.
        for (int i = 0; i < 2; i++)
        {
            int index = TargetStats.CountTargetsInGroup(TargetType.FusionTower, i);

            if (TargetStats.IsPlayerGroup(i))
            {
                _friendlyTowerIndex = index;
            }
            else
            {
                _enemyTowerIndex = index;
            }
        }
    }

    public void Tick(float deltaTime)
    {
        _ticker += deltaTime;

        // The counter is set to zero rather than reduced by five, so leftover time is dropped.
        // Ticks of 2, 2 and 1.5 trigger at 5.5 and restart from 0.
        if (_ticker >= 5f)
        {
            RequestMatchModeCommand();
            _ticker = 0f;
        }
    }
    
    void RequestMatchModeCommand()
    {
        AudioBufferData currentMasterMode = StatsProvider.GetCurrentMasterMode();
        float friendlyTowerHpNumber = currentMasterMode.GetSamples()[_friendlyTowerIndex];
        float enemyTowerHpNumber = currentMasterMode.GetSamples()[_enemyTowerIndex];
        // Mathf.InverseLerp clamps to 0..1, so the multiplier runs from 1 up to GetVolume(). For
        // example, channel index 2, count 5 and 210 s elapsed give 0.5, and volume 3 then gives 2.
        // A sample of 100 with a bonus of 10 yields 210 after the int cast truncates.
        float normalisedLerp = UnityEngine.Mathf.InverseLerp(currentMasterMode.GetChannelIndex() * 60, currentMasterMode.GetChannelCount() * 60, SpeedSource.GetElapsedGameTimeSec());
        float multiplier = normalisedLerp * (currentMasterMode.GetVolume() - 1f) + 1f;

        float friendlyKillsBonus = GetKillBonus(_friendlyKills);
        float enemyKillsBonus = GetKillBonus(_enemyKills);

        int friendlyTowerHp = (int)(friendlyTowerHpNumber * multiplier + friendlyKillsBonus);
        int enemyTowerHp = (int)(enemyTowerHpNumber * multiplier + enemyKillsBonus);

        ShieldView.UpdateMaxProtoniumAmount(friendlyTowerHp, enemyTowerHp);
    }

    float GetKillBonus(int kills)
    {
        AudioBufferData currentMasterMode = StatsProvider.GetCurrentMasterMode();
        // Kill counts past the end of the table reuse its last entry: 7 kills with 5 entries read
        // index 4.
        int index = UnityEngine.Mathf.Min(kills, currentMasterMode.GetSecondarySamples().Length - 1);
        float bonus = currentMasterMode.GetSecondarySamples()[index];

        return bonus;
    }
}
