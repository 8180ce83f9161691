using System;
using System.Collections.Generic;
using Simulation;
using UnityEngine;
using Xunit;

// Fire the laser, in the running practice battle: the player's robot is a laser cube, saved
// with the laser in its weapon order, and the HUD shows the power bar. The fire input reaches the
// machine's control; the machine's input engine reports the press, the cooldown engine finds the
// selected laser group ready and the ready engine fires the laser, whose shot the pool hands out.
namespace Tests.Battle
{
    public class FireTests : IDisposable
    {
        readonly PracticeBattle _battle = new PracticeBattle();

        public void Dispose()
        {
            EngineHost.SetAxis(ResourceStrings.Lookup(-700097496), 0f);
            _battle.Dispose();
        }

        IShootingComponent StartLaserRobot()
        {
            _battle.SignIn("fire-" + Guid.NewGuid().ToString("N"));
            _battle.WeaponOrder = new WeaponOrder(new[] { (int)WeaponCategory.LaserCannon * WeaponOrder.WEAPON_ORDER_MULTIPLIER + (int)WeaponSize.Medium });
            _battle.Start(PracticeBattle.Robot((PracticeBattle.Laser, 1, 1, 1)), typeof(PowerBarNodeHolder));
            IShootingComponent robotsLaser = _battle.Mine.transforms[0].GetComponent<LaserWeaponMonoBehaviour>();
            Frames.RunUntil(() => false, 1.5f);
            Assert.False(robotsLaser.justFired);
            return robotsLaser;
        }

        // From the fire input as the character input hands it to the machine's control (the fire key itself
        // stops at the weapon switch, whose axis name is a hidden string).
        [Fact]
        public void TheFireInputAtTheRobotsControlFiresTheLaserAndItsShotFlies()
        {
            IShootingComponent robotsLaser = StartLaserRobot();
            InputCharacterData fire = new InputCharacterData();
            fire[CharacterInputAxis.FIRE_1] = 1f;

            _battle.Mine.machineObject.GetComponentInChildren<MachineInputWrapper>().HandleCharacterInput(fire);

            Assert.True(Frames.RunUntil(() => robotsLaser.justFired, 2), "the laser did not fire");
            // The shot flies at the speed of the laser's stats, within their range.
            Transform shot = UnityEngine.Object.FindObjectOfType<LaserProjectileMonoBehaviour>().transform;
            Vector3 muzzle = shot.position;
            Frames.RunUntil(() => false, 0.2f);
            Assert.True(shot.gameObject.activeSelf, "the shot was switched off");
            Assert.True(Vector3.Distance(muzzle, shot.position) > 10f, "the shot did not fly");
        }

        // The power the laser's shot spends (its fire cost, 0.02) refills at the power bar settings' rate:
        // the web services' refill time, 10 s for a full bar, so 0.01 in 0.1 s (within the laser's cooldown).
        [Fact]
        public void ThePowerAShotSpendsRefillsOverThePowerBarsRefillTime()
        {
            IShootingComponent robotsLaser = StartLaserRobot();
            IPowerBarDataComponent powerBar = _battle.Views[typeof(PowerBarNodeHolder)].GetComponent<PowerBarMonoBehaviour>();
            InputCharacterData fire = new InputCharacterData();
            fire[CharacterInputAxis.FIRE_1] = 1f;

            _battle.Mine.machineObject.GetComponentInChildren<MachineInputWrapper>().HandleCharacterInput(fire);

            Assert.True(Frames.RunUntil(() => robotsLaser.justFired, 2), "the laser did not fire");
            float spent = powerBar.powerValue;
            Assert.True(spent < 0.99f, "the shot spent no power: " + spent);
            EngineHost.RunFrames(5);
            Assert.Equal(spent + 0.01f, powerBar.powerValue, 3);
        }
    }
}
