using System;
using Simulation;
using UnityEngine;
using Xunit;

// The running practice battle with the player's robot one weapon cube of a kind (the stand-in's cube of the
// kind, a medium one, with the parts the program's cube asset gives it), saved with that kind in its weapon
// order, and the HUD's power bar. Fire hands the fire input to the machine's control as the character input
// does (the fire key itself stops at the weapon switch).
namespace Tests.Battle.Weapons
{
    sealed class ArmedPractice : IDisposable
    {
        uint _cube;
        public readonly PracticeBattle Battle = new PracticeBattle();
        // the robot's weapon cube
        public GameObject Weapon { get; private set; }

        public void Dispose()
        {
            Battle.Dispose();
            CachedGameData.weaponStats = null;
        }

        /// <summary>
        /// The stand-in's cube (operation 2's list) of a weapon or module kind.
        /// </summary>
        public static uint CubeOf(WeaponCategory kind)
        {
            foreach (var cube in GameServicesServer.State.Table(2))
            {
                if (Convert.ToInt32(cube.Value[ResourceStrings.Lookup(-700084814)]) == (int)kind) return Convert.ToUInt32(cube.Key, 16);
            }
            throw new ArgumentException("no cube of " + kind);
        }

        /// <summary>
        /// Signs in with the robot one cube of the kind, saved with that kind in its weapon order.
        /// </summary>
        public void SignIn(WeaponCategory kind)
        {
            Battle.SignIn("armed-" + Guid.NewGuid().ToString("N"));
            _cube = CubeOf(kind);
            Battle.WeaponOrder = new WeaponOrder(new[] { (int)kind * WeaponOrder.WEAPON_ORDER_MULTIPLIER + (int)WeaponSize.Medium });
        }

        /// <summary>
        /// A projectile's prefab (an asset, kept over the scene load) with the given components (the multiplayer
        /// laser test's).
        /// </summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            GameObject prefab = Resources.Load<GameObject>(name);
            foreach (Type component in components) prefab.AddComponent(component);
            return prefab;
        }

        /// <summary>
        /// Starts the battle with the robot of one weapon cube and runs until the AI opponent is in and the
        /// weapon's stats are loaded.
        /// </summary>
        public void Start()
        {
            Battle.Start(PracticeBattle.Robot((_cube, 1, 1, 1)));
            Weapon = Battle.Mine.transforms[0].gameObject;
            Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<Simulation.SinglePlayer.AIMind>() != null, 10), "no AI opponent");
            Frames.RunUntil(() => false, 1.5f);
        }

        /// <summary>
        /// Holds the robot still and moves the opponent's
        /// robot (kept still too) so that its lower cube stands in the crosshair (the screen's centre) at the
        /// given distance from the camera, or at the given point; returns its root. The scene's camera stands
        /// on the ground's top: it is raised half a metre, so that the crosshair meets the cube's middle, not
        /// the ground's line, where a shot aimed at the cube meets the ground as soon as the cube.
        /// </summary>
        public GameObject PlaceOpponentInCrosshair(float distance)
        {
            Camera.main.transform.position += Vector3.up * 0.5f;
            return PlaceOpponentAt(Camera.main.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f)).GetPoint(distance));
        }

        public GameObject PlaceOpponentAt(Vector3 point)
        {
            Battle.Mine.machineObject.GetComponentInChildren<Rigidbody>().isKinematic = true;
            GameObject opponent = UnityEngine.Object.FindObjectOfType<Simulation.SinglePlayer.AIMind>().transform.root.gameObject;
            Rigidbody body = opponent.GetComponentInChildren<Rigidbody>();
            body.isKinematic = true;
            body.position = point - body.rotation * VoxelMath.ToWorldPosition(new Byte3(1, 1, 1), TargetType.Player);
            body.transform.position = body.position;
            return opponent;
        }

        public void Fire()
        {
            InputCharacterData fire = new InputCharacterData();
            fire[CharacterInputAxis.FIRE_1] = 1f;
            Battle.Mine.machineObject.GetComponentInChildren<MachineInputWrapper>().HandleCharacterInput(fire);
        }
    }
}
