using System;
using Simulation;
using UnityEngine;
using Xunit;

// Fire the laser, rail gun, nano healer and plasma (job 18), in the running practice battle from the robot's
// control on: the weapon fires at the opponent's robot in the crosshair, its shot (from the pool of the
// weapon's shot prefab, with the kind's stats) strikes it and the shot's damage goes to the practice
// loopback, which destroys the struck cubes: the opponent dies and the player gets the kill. The rail and
// nano shots are laser shots (the laser's pool) under their own nodes; the plasma's is its own projectile.
namespace Tests.Battle.Weapons
{
    public class WeaponHitTests : IDisposable
    {
        readonly ArmedPractice _practice = new ArmedPractice();

        public void Dispose()
        {
            _practice.Dispose();
            Physics.gravity = new Vector3(0f, -9.81f, 0f);
        }

        [Fact]
        public void TheLasersShotKillsTheOpponent()
        {
            FireAtTheOpponent(WeaponCategory.LaserCannon, typeof(LaserWeaponShootingNodeHolder), typeof(LaserProjectileNodeHolder));
        }

        [Fact]
        public void TheRailGunsShotKillsTheOpponent()
        {
            FireAtTheOpponent(WeaponCategory.RailGun, typeof(RailWeaponShootingNodeHolder), typeof(RailProjectileNodeHolder));
        }

        [Fact]
        public void TheNanoShotKillsTheOpponent()
        {
            FireAtTheOpponent(WeaponCategory.NanoBeam, typeof(NanoWeaponShootingNodeHolder), typeof(NanoProjectileNodeHolder));
        }

        [Fact]
        public void ThePlasmasShotKillsTheOpponent()
        {
            GameObject plasma = _practice.SignIn(WeaponCategory.PlasmaCannon);
            plasma.AddComponent<PlasmaWeaponMonoBehaviour>();
            plasma.AddComponent<PlasmaWeaponShootingNodeHolder>();
            plasma.AddComponent<LoadPlasmaWeaponStatsNodeHolder>();
            // The robot (fallen, as there is no ground) is far off the crosshair's camera: the shot's arc would
            // fall short of the opponent's cube.
            Physics.gravity = Vector3.zero;
            FireAtTheOpponent(plasma, ArmedPractice.Prefab("plasma shot", typeof(PlasmaProjectileMonoBehaviour), typeof(PlasmaProjectileNodeHolder)));
        }

        // A laser cube's kind: the laser's own component and stats, the kind's shooting node, its shot's node.
        void FireAtTheOpponent(WeaponCategory kind, Type shooting, Type shotNode)
        {
            GameObject weapon = _practice.SignIn(kind);
            weapon.AddComponent<LaserWeaponMonoBehaviour>();
            weapon.AddComponent(shooting);
            weapon.AddComponent<LoadLaserWeaponStatsNodeHolder>();
            FireAtTheOpponent(weapon, ArmedPractice.Prefab(kind + " shot", typeof(LaserProjectileMonoBehaviour), shotNode));
        }

        void FireAtTheOpponent(GameObject weapon, GameObject shot)
        {
            weapon.AddComponent<WeaponProjectileMonoBehaviour>().projectilePrefab = shot;
            weapon.AddComponent<WeaponFireTimingNodeHolder>();
            weapon.AddComponent<FireWeaponNodeHolder>();
            weapon.AddComponent<WeaponSwitchNodeHolder>();
            weapon.AddComponent<WeaponAimNodeHolder>();
            _practice.Start();
            IShootingComponent robotsWeapon = _practice.Weapon.GetComponent<IShootingComponent>();
            GameObject opponent = _practice.PlaceOpponentInCrosshair(30f);

            _practice.Fire();
            Assert.True(Frames.RunUntil(() => robotsWeapon.justFired, 2), "the weapon did not fire");
            Assert.True(Frames.RunUntil(() => opponent == null, 2), "the opponent was not killed");
            Assert.Equal(1, _practice.Battle.Root.container.Build<IntCounterMap>().Get(0));
        }
    }
}
