using System;
using Simulation;
using UnityEngine;
using Xunit;

// Fire the tesla ram, in the running practice battle: the ram's blade (a trigger whose collision
// observer relays to the ram) touches the opponent's robot, which makes it the ram's target, and while it
// touches the robot's control keeps firing the selected ram group: the ram's shot finds the touched cube
// and its damage goes to the practice loopback, which destroys the struck cubes: the opponent dies and
// the player gets the kill.
namespace Tests.Battle.Weapons
{
    public class TeslaFireTests : IDisposable
    {
        readonly ArmedPractice _practice = new ArmedPractice();

        public void Dispose()
        {
            _practice.Dispose();
        }

        [Fact]
        public void TheRamsBladeTouchingTheOpponentKillsIt()
        {
            _practice.SignIn(WeaponCategory.TeslaRam);
            _practice.Start();

            GameObject opponent = _practice.PlaceOpponentAt(_practice.Weapon.transform.Find("blade").position);

            Assert.True(Frames.RunUntil(() => opponent == null, 3), "the opponent was not killed");
            Assert.Equal(1, _practice.Battle.Root.container.Build<IntCounterMap>().Get(0));
        }
    }
}
