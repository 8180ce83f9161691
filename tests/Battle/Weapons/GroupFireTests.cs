using Simulation;
using UnityEngine;
using Xunit;

namespace Tests.Battle.Weapons
{
    // Firing a weapon kind: a machine's weapons of one kind fire as a group, the group's
    // cooldown shrinks along the weapon's group fire period as weapons are added, and a shot is
    // let through only once the group's timer has run down.
    public class GroupFireTests
    {
        const int MachineId = 7;

        readonly FirePressedObservable _firePressed = new FirePressedObservable();
        readonly WeaponReadyObservable _weaponReady = new WeaponReadyObservable();
        readonly WeaponCooldownEngine _engine;
        int _readyCount;

        public GroupFireTests()
        {
            EngineHost.Reset();
            _weaponReady.Notify += (int machineId) => _readyCount++;
            _engine = new WeaponCooldownEngine(_weaponReady, new WeaponNoFireObservable(), new FirePressedObserver(_firePressed));
            _engine.TimingService = new AudioService();
            _engine.FeedbackService = new ModuleStateController();
            ((IDependencyAware)_engine).OnDependenciesInjected();
            _engine.Add(new PowerBarNode { powerBarDataComponent = new PowerBar { powerValue = 1f } });
        }

        [Fact]
        public void TwoWeaponsHalveTheCooldownAndFireOnlyWhenTheTimerHasRunDown()
        {
            var first = AddWeapon(1);
            var second = AddWeapon(2);

            Assert.Equal(0.5f, ((Weapon)first.weaponCooldownComponent).weaponCooldown);
            Assert.Equal(0.5f, ((Weapon)second.weaponCooldownComponent).weaponCooldown);

            Fire();
            Fire();
            Assert.Equal(1, _readyCount);

            _engine.Tick(0.25f);
            Fire();
            Assert.Equal(1, _readyCount);

            _engine.Tick(0.25f);
            Fire();
            Assert.Equal(2, _readyCount);
        }

        void Fire()
        {
            int machineId = MachineId;
            _firePressed.Dispatch(ref machineId);
        }

        WeaponFireTimingNode AddWeapon(int id)
        {
            var weapon = new Weapon();
            var node = new WeaponFireTimingNode
            {
                ID = id,
                fireTiming = weapon,
                weaponSubcategory = weapon,
                weaponOwner = weapon,
                weaponFireCostComponent = weapon,
                healthStatusComponent = weapon,
                weaponCooldownComponent = weapon
            };
            _engine.Add(node);
            return node;
        }

        sealed class PowerBar : IPowerBarDataComponent
        {
            public float powerValue { get; set; }
            public float fillAmount { get; set; }
            public bool progressiveIncrementActive { get; set; }
            public void PlayNotEnoughPowerAnimation() { }
        }

        // A laser owned by an AI on this machine (so its kind is selected when it is added).
        sealed class Weapon : IFireTimingComponent, IWeaponSubCategoryComponent, IWeaponOwnerComponent, IWeaponFireCostComponent,
            IWeaponHealthStatusComponent, IWeaponCooldownComponent
        {
            public Weapon()
            {
                timingsLoaded = new Dispatcher<IFireTimingComponent, WeaponSubCategory>(this);
                weaponDestroyed = new Dispatcher<IWeaponHealthStatusComponent, int>(this);
                weaponEnabled = new Dispatcher<IWeaponHealthStatusComponent, int>(this);
            }

            public float delayBetweenShots { get; set; } = 1f;
            public float[] groupFirePeriod { get; set; } = { 1f, 0.5f };
            public Dispatcher<IFireTimingComponent, WeaponSubCategory> timingsLoaded { get; }
            public WeaponSubCategory weaponSubCategory { get; } = new WeaponSubCategory(WeaponCategory.LaserCannon, WeaponSize.Small);
            public int ownerId => MachineId;
            public int ownerTeam => 0;
            public int machineId => MachineId;
            public bool weaponOwnedByMe => false;
            public bool isEnemy => true;
            public bool ownedByAi => true;
            public float weaponFireCost { get; set; } = 0.1f;
            public bool isDestroyed => false;
            public Dispatcher<IWeaponHealthStatusComponent, int> weaponDestroyed { get; }
            public Dispatcher<IWeaponHealthStatusComponent, int> weaponEnabled { get; }
            public float weaponCooldown { get; set; }
        }
    }
}
