using System;
using System.Collections.Generic;
using Simulation;
using UnityEngine;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

// The running practice battle with the player's robot one weapon cube of a kind (medium, the stand-in's
// weapon stats are of medium weapons), saved with that kind in its weapon order, and the HUD's power bar.
// The weapon cube carries the components and node holders its prefab would; Fire hands the fire input to
// the machine's control as the character input does (the fire key itself stops at the weapon switch).
namespace Tests.Battle.Weapons
{
    sealed class ArmedPractice : IDisposable
    {
        const uint Cube = 0xA7;
        public readonly PracticeBattle Battle = new PracticeBattle();
        // the robot's weapon cube
        public GameObject Weapon { get; private set; }

        public void Dispose()
        {
            Battle.Dispose();
            CachedGameData.weaponStats = null;
        }

        /// <summary>
        /// Signs in and adds a weapon cube type of the kind (besides the laser, whose cube a battle's weapon
        /// icons need); returns its simulation cube, with the components every weapon cube carries, for the
        /// kind's own.
        /// </summary>
        public GameObject SignIn(WeaponCategory kind)
        {
            Battle.SignIn("armed-" + Guid.NewGuid().ToString("N"));
            CachedGameData.cubeStats = CubeStatsFactory.ConvertStatsTable(new Dictionary<string, Hashtable>
            {
                { "A1", new Hashtable { { ResourceStrings.Lookup(-700084814), 100 } } },
                { "A3", new Hashtable { { ResourceStrings.Lookup(-700085225), 10 }, { ResourceStrings.Lookup(-700066289), 10 } } },
                { "A7", new Hashtable { { ResourceStrings.Lookup(-700084814), (int)kind }, { ResourceStrings.Lookup(-700085225), 10 }, { ResourceStrings.Lookup(-700084886), (int)WeaponSize.Medium } } }
            });
            GameObject cube = PracticeBattle.CubeAsset(Cube);
            cube.AddComponent<BaseWeaponMonoBehaviour>();
            WeaponMonoBehaviour weapon = cube.AddComponent<WeaponMonoBehaviour>();
            weapon.muzzleFlashLocations = new List<Transform> { cube.transform };
            weapon.horizontalTransform = weapon.verticalTransform = cube.transform;
            weapon.muzzleFlashPrefab = Resources.Load<GameObject>("muzzle flash");
            Battle.WeaponOrder = new WeaponOrder(new[] { (int)kind * WeaponOrder.WEAPON_ORDER_MULTIPLIER + (int)WeaponSize.Medium });
            // The weapon stats, as the garage leaves them cached for the battle.
            CachedGameData.weaponStats = null;
            new RequestRelationsFactory().Create<WeaponStatsRequest2>().Execute();
            Assert.True(Frames.RunUntil(() => CachedGameData.weaponStats != null, 5), "no weapon stats");
            return cube;
        }

        /// <summary>
        /// A projectile's prefab (an asset, kept over the scene load) with the given components.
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
            Battle.Start(PracticeBattle.Robot((Cube, 1, 1, 1)), typeof(HintSystemData), typeof(PowerBarNodeHolder));
            Weapon = Battle.Mine.transforms[0].gameObject;
            Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<Simulation.SinglePlayer.AIMind>() != null, 10), "no AI opponent");
            Frames.RunUntil(() => false, 1.5f);
        }

        /// <summary>
        /// Holds the robot still (there is no ground) and moves the opponent's robot (kept still too) so that its
        /// lower cube stands in the crosshair (the screen's centre) at the given distance from the camera, or
        /// at the given point; returns its root.
        /// </summary>
        public GameObject PlaceOpponentInCrosshair(float distance)
        {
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
