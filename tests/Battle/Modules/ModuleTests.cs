using System;
using Simulation;
using UnityEngine;
using Xunit;

// The modules: shield, cloak and teleport, in the running practice battle. The player's robot
// is the stand-in's cube of the module, saved with the module in its weapon order, and the HUD shows the power bar. The
// weapon key of a module switches to it (WeaponSwitchEngine hands the module's type to ModuleEvents;
// the key's axis name is a hidden string, see FireTests): the cooldown engine finds the module ready,
// pays its power and activates it, and the module's engine runs it.
namespace Tests.Battle.Modules
{
    public class ModuleTests : IDisposable
    {
        readonly PracticeBattle _battle = new PracticeBattle();
        IPowerBarDataComponent _powerBar;
        // the player's robot: the module cube alone, or under a chassis cube
        bool _onChassis;

        public void Dispose()
        {
            _battle.Dispose();
        }

        void StartModuleRobot(WeaponCategory category)
        {
            _battle.SignIn("module-" + Guid.NewGuid().ToString("N"));
            uint module = Tests.Battle.Weapons.ArmedPractice.CubeOf(category);
            byte[] robot = _onChassis ? PracticeBattle.Robot((PracticeBattle.Chassis, 1, 1, 1), (module, 1, 2, 1)) : PracticeBattle.Robot((module, 1, 1, 1));
            _battle.WeaponOrder = new WeaponOrder(new[] { (int)category * WeaponOrder.WEAPON_ORDER_MULTIPLIER + (int)WeaponSize.Medium });
            _battle.Start(robot, typeof(PowerBarNodeHolder));
            _powerBar = _battle.Views[typeof(PowerBarNodeHolder)].GetComponent<PowerBarMonoBehaviour>();
            Frames.RunUntil(() => false, 1.5f);
        }

        // What the weapon switch does once the module's key is pressed.
        void SwitchTo(ModuleType module)
        {
            _battle.Root.container.Build<ModuleEvents>().SwitchToModule(module);
        }

        [Fact]
        public void TheShieldModulePlacesAShieldWhereTheRobotAimsWhichOpensAndCloses()
        {
            StartModuleRobot(WeaponCategory.ShieldModule);
            // the bar's refill paused (as the cloak pauses it), so the power shows what the shield pays
            _powerBar.progressiveIncrementActive = false;

            SwitchTo(ModuleType.ShieldModule);

            // Its aim meets no ground within its range: it is placed at its range (20) beyond the screen's centre
            // (1 ahead of the camera) and opens there; its power (0.25) is paid.
            Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<ShieldEntity>() != null, 2), "no shield placed");
            IPlayerProfile shield = UnityEngine.Object.FindObjectOfType<ShieldEntity>();
            Assert.True(Frames.RunUntil(() => shield.IsJumping(), 1), "the shield did not open");
            Assert.Equal(21f, Vector3.Distance(Camera.main.transform.position, shield.GetVelocity()), 3);
            Assert.Equal(0.75f, _powerBar.powerValue, 3);
            // It closes after its lifetime (10 s) and goes back to its pool.
            Assert.True(Frames.RunUntil(() => !((ShieldEntity)shield).gameObject.activeSelf, 12), "the shield did not close");
        }

        // A module is paid for with power, and is not ready again until its cooldown (5 s for the shield) has run.
        [Fact]
        public void AModuleIsRefusedWithoutEnoughPowerAndOnItsCooldown()
        {
            StartModuleRobot(WeaponCategory.ShieldModule);
            _powerBar.progressiveIncrementActive = false;

            _powerBar.powerValue = 0.2f;
            SwitchTo(ModuleType.ShieldModule);
            Frames.RunUntil(() => false, 0.5f);
            Assert.Null(UnityEngine.Object.FindObjectOfType<ShieldEntity>());
            Assert.Equal(0.2f, _powerBar.powerValue, 3);

            _powerBar.powerValue = 1f;
            SwitchTo(ModuleType.ShieldModule);
            Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<ShieldEntity>() != null, 1), "no shield placed");
            SwitchTo(ModuleType.ShieldModule);
            Frames.RunUntil(() => false, 0.5f);
            Assert.Equal(0.75f, _powerBar.powerValue, 3);
        }

        // A module whose cube is shot off is switched off and is not activated again.
        [Fact]
        public void ALostModuleIsNotActivated()
        {
            _onChassis = true;
            StartModuleRobot(WeaponCategory.ShieldModule);

            // the opponent's (machine 2) shot destroys the module cube of the player's robot (machine 0)
            _battle.Shoot(0, 2, 300, 2);
            SwitchTo(ModuleType.ShieldModule);

            Frames.RunUntil(() => false, 0.5f);
            Assert.Null(UnityEngine.Object.FindObjectOfType<ShieldEntity>());
            Assert.Equal(1f, _powerBar.powerValue, 3);
        }

        [Fact]
        public void TheCloakModuleFadesTheRobotOutWhileItsPowerDrains()
        {
            StartModuleRobot(WeaponCategory.CloakModule);
            Material robot = _battle.Mine.renderers[0].material;

            SwitchTo(ModuleType.CloakModule);

            // The robot's materials take the module's cloak shader once faded out, and while it is
            // hidden its power drains at the cloak's cost (0.1 a second) and does not refill.
            Assert.True(Frames.RunUntil(() => robot.shader.name == "cloak", 2), "the robot did not fade out");
            float hidden = _powerBar.powerValue;
            Frames.RunUntil(() => false, 1f);
            Assert.Equal(0.1f, hidden - _powerBar.powerValue, 2);
            Assert.False(_powerBar.progressiveIncrementActive);
        }

        // A robot may carry two teleport modules: the practice opponent, the same robot, is built without an error.
        [Fact]
        public void ARobotWithTwoTeleportModulesIsBuiltWithoutAnError()
        {
            string errors = "";
            Application.LogCallback onLog = (text, stackTrace, type) => { if (type == LogType.Exception) errors += text + stackTrace; };
            Application.logMessageReceivedThreaded += onLog;
            try
            {
                _battle.SignIn("module-" + Guid.NewGuid().ToString("N"));
                uint teleport = Tests.Battle.Weapons.ArmedPractice.CubeOf(WeaponCategory.TeleportModule);
                _battle.WeaponOrder = new WeaponOrder(new[] { (int)WeaponCategory.TeleportModule * WeaponOrder.WEAPON_ORDER_MULTIPLIER + (int)WeaponSize.Medium });
                _battle.Start(PracticeBattle.Robot((PracticeBattle.Chassis, 1, 1, 1), (teleport, 1, 2, 1), (teleport, 2, 1, 1)), typeof(PowerBarNodeHolder));
                Frames.RunUntil(() => false, 1.5f);
            }
            finally
            {
                Application.logMessageReceivedThreaded -= onLog;
            }
            Assert.DoesNotContain("TeleportController", errors);
        }

        [Fact]
        public void TheTeleportModuleMovesTheRobotWhereItAims()
        {
            StartModuleRobot(WeaponCategory.TeleportModule);
            Rigidbody robot = _battle.Mine.machineObject.GetComponentInChildren<Rigidbody>();
            Vector3 aim = Camera.main.transform.position + Camera.main.transform.forward * 80f;

            SwitchTo(ModuleType.TeleportModule);

            // Aimed at nothing, it lands at the module's range (80) ahead of the camera, and physics
            // takes it again once the camera's flight has ended.
            Assert.True(Frames.RunUntil(() => Vector3.Distance(robot.position, aim) < 1f, 2), "the robot did not teleport: " + robot.position);
            Assert.True(Frames.RunUntil(() => !robot.isKinematic, 2), "the robot was not released");
        }
    }
}
