using System;
using Simulation;
using UnityEngine;
using Xunit;

// Fire the aeroflak, in the running practice battle from the robot's control on: the selected
// flak group fires at the opponent's robot in the crosshair, its shell (from the pool of the weapon's
// shell prefab, with the flak's stats) strikes it and its damage goes to the practice loopback, which
// destroys the struck cubes: the opponent dies and the player gets the kill.
namespace Tests.Battle.Weapons
{
    public class FlakFireTests : IDisposable
    {
        readonly ArmedPractice _practice = new ArmedPractice();

        public void Dispose()
        {
            _practice.Dispose();
        }

        [Fact]
        public void TheFlaksShellStrikesTheOpponentAndKillsIt()
        {
            _practice.SignIn(WeaponCategory.Aeroflak);
            _practice.Start();
            IShootingComponent robotsFlak = _practice.Weapon.GetComponent<AeroflakWeaponMonoBehaviour>();
            GameObject opponent = _practice.PlaceOpponentInCrosshair(100f);

            _practice.Fire();

            Assert.True(Frames.RunUntil(() => robotsFlak.justFired, 2), "the flak did not fire");
            Assert.True(Frames.RunUntil(() => opponent == null, 2), "the opponent was not killed");
            Assert.Equal(1, _practice.Battle.Root.container.Build<IntCounterMap>().Get(0));
        }
    }
}
