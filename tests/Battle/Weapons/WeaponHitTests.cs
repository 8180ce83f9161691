using System;
using Simulation;
using UnityEngine;
using Xunit;

// Fire the laser, rail gun, nano healer and plasma, in the running practice battle from the robot's
// control on: the weapon fires at the opponent's robot in the crosshair, its shot (from the pool of the
// weapon's shot prefab, with the kind's stats) strikes it and the shot's damage goes to the practice
// loopback, which destroys the struck cubes: the opponent dies and the player gets the kill. The rail and
// nano shots are laser shots (the laser's pool) under their own nodes; the plasma's is its own projectile.
// The practice has no ally for the nano to heal (tests/Multiplayer/NanoHealTests).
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
            Arm(WeaponCategory.LaserCannon);

            AssertKilled(FireAtTheOpponent());
        }

        [Fact]
        public void TheRailGunsShotKillsTheOpponent()
        {
            Arm(WeaponCategory.RailGun);

            AssertKilled(FireAtTheOpponent());
        }

        [Fact]
        public void TheNanoShotKillsTheOpponent()
        {
            Arm(WeaponCategory.NanoBeam);

            AssertKilled(FireAtTheOpponent());
        }

        [Fact]
        public void ThePlasmasShotKillsTheOpponent()
        {
            // The shot's arc would fall short of the opponent's cube in the crosshair.
            Physics.gravity = Vector3.zero;
            Arm(WeaponCategory.PlasmaCannon);

            AssertKilled(FireAtTheOpponent());
        }

        void Arm(WeaponCategory kind)
        {
            _practice.SignIn(kind);
            _practice.Start();
        }

        GameObject FireAtTheOpponent()
        {
            IShootingComponent robotsWeapon = _practice.Weapon.GetComponent<IShootingComponent>();
            GameObject opponent = _practice.PlaceOpponentInCrosshair(30f);

            _practice.Fire();

            Assert.True(Frames.RunUntil(() => robotsWeapon.justFired, 2), "the weapon did not fire");
            return opponent;
        }

        void AssertKilled(GameObject opponent)
        {
            Assert.True(Frames.RunUntil(() => opponent == null, 2), "the opponent was not killed");
            Assert.Equal(1, _practice.Battle.Root.container.Build<IntCounterMap>().Get(0));
        }
    }
}
