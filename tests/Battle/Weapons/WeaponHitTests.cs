using System;
using Simulation;
using UnityEngine;
using Xunit;

// Fire the laser, rail gun, nano healer and plasma (job 18), in the running practice battle from the robot's
// control on: the weapon fires at the opponent's robot in the crosshair, its shot (from the pool of the
// weapon's shot prefab, with the kind's stats) strikes it and the shot's damage goes to the practice
// loopback, which destroys the struck cubes: the opponent dies and the player gets the kill. The rail and
// nano shots are laser shots (the laser's pool) under their own nodes; the plasma's is its own projectile.
// The nano shot heals an ally's cubes instead.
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

        // The practice has no allies: the opponent is taken into the player's team once its lower cube is
        // damaged (its chassis heals at the catalog's rate) and, as the battle server would, the healing the player
        // sends comes back as the healed robot's answer.
        [Fact]
        public void TheNanoShotHealsAnAllysDamagedCube()
        {
            Arm(WeaponCategory.NanoBeam);
            MainSimulation root = _practice.Battle.Root;
            _practice.Battle.Shoot(2, 0, 4, 1);
            Cube cube = root.container.Build<TargetViewRegistry>().GetView(TargetType.Player, 2).GetChunkData(new Byte3(1, 1, 1)).GetOwner();
            Assert.Equal(96, cube.health);
            TargetRegistry teams = root.container.Build<TargetRegistry>();
            teams.MoveTarget(TargetType.Player, 1, teams.GetPlayerGroup());
            root.container.Build<NetworkEventDispatcher3>().RegisterCommand<TargetedSkillMessage>(NetworkEvents.NetworkEvent.HealAlly,
                root.container.Build<CommandFactory2>().Build<PlayerSpawnCommand>());

            FireAtTheOpponent();

            Assert.True(Frames.RunUntil(() => cube.health == 100, 2), "the cube was not healed: " + cube.health);
        }

        [Fact]
        public void ThePlasmasShotKillsTheOpponent()
        {
            // The robot (sunk through the level's ground, as the stand-in's bodies rest on no collider) is far off
            // the crosshair's camera: the shot's arc would fall short of the opponent's cube.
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
