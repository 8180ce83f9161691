using System;
using Simulation;
using Simulation.Hardware.Weapons.RocketLauncher;
using UnityEngine;
using Xunit;

// Fire the rocket launcher, in the running practice battle from the robot's control on: the
// launcher locks on to the opponent's robot in the crosshair, the selected rocket group fires, its rocket
// (from the pool of the launcher's rocket prefab) homes on the locked robot, which has moved off the line
// of fire, strikes it and its explosion's damage goes to the practice loopback, which destroys the struck
// cubes: the opponent dies and the player gets the kill.
namespace Tests.Battle.Weapons
{
    public class RocketFireTests : IDisposable
    {
        readonly ArmedPractice _practice = new ArmedPractice();

        public void Dispose()
        {
            _practice.Dispose();
        }

        [Fact]
        public void TheRocketHomesOnTheLockedOpponentAndKillsIt()
        {
            _practice.SignIn(WeaponCategory.RocketLauncher);
            _practice.Start();
            IShootingComponent robotsLauncher = _practice.Weapon.GetComponent<RocketLauncherMonoBehaviour>();
            GameObject opponent = _practice.PlaceOpponentInCrosshair(100f);
            // the full lock (the lock time of the launcher's stats)
            Frames.RunUntil(() => false, 2f);

            _practice.Fire();

            Assert.True(Frames.RunUntil(() => robotsLauncher.justFired, 2), "the launcher did not fire");
            opponent.GetComponentInChildren<Rigidbody>().position += new Vector3(3f, 3f, 0f);
            Assert.True(Frames.RunUntil(() => opponent == null, 3), "the opponent was not killed");
            Assert.Equal(1, _practice.Battle.Root.container.Build<IntCounterMap>().Get(0));
        }
    }
}
