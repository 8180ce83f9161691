using System;
using System.Collections.Generic;
using System.Reflection;
using Simulation;
using Simulation.Hardware.Weapons.RocketLauncher;
using UnityEngine;

public static partial class GameScenes
{
    // The weapon and module cubes of the stand-in's cube list (operation 2, ids 2 to 0xC), by their asset's name (the id).
    static readonly Dictionary<string, WeaponCategory> WeaponCubes = new Dictionary<string, WeaponCategory>
    {
        { "2", WeaponCategory.LaserCannon }, { "3", WeaponCategory.PlasmaCannon }, { "4", WeaponCategory.RailGun },
        { "5", WeaponCategory.NanoBeam }, { "6", WeaponCategory.TeslaRam }, { "7", WeaponCategory.Aeroflak },
        { "8", WeaponCategory.RocketLauncher }, { "9", WeaponCategory.Seeker }, { "10", WeaponCategory.ShieldModule },
        { "11", WeaponCategory.CloakModule }, { "12", WeaponCategory.TeleportModule }
    };

    // The weapon and module cubes' parts, on the simulation cube of their asset's base (BuildCubeAsset): each
    // weapon kind's components and node holders and its projectile's prefab, each module's; and the prefabs
    // they name: the shots, the muzzle flash, the teleport's effect and the shields the shield module places.
    static partial void BuildWeaponAsset(string name, GameObject asset)
    {
        WeaponCategory kind;
        if (WeaponCubes.TryGetValue(name, out kind)) BuildWeaponCube(kind, asset.GetComponent<CubeInstance>().simulationCube);
        else BuildWeaponPrefab(name, asset);
    }

    // The battle scenes' camera flight that the teleport module flies the camera along.
    static partial void BuildWeaponViews(string scene, GameObject root)
    {
        if (scene == Practice || scene == TestMode || scene == Multiplayer) EngineHost.AddSceneObject(root, typeof(TeleportCameraNodeHolder));
    }

    static void BuildWeaponCube(WeaponCategory kind, GameObject cube)
    {
        if (kind >= WeaponCategory.ShieldModule)
        {
            BuildModuleCube(kind, cube);
            return;
        }
        cube.AddComponent<BaseWeaponMonoBehaviour>();
        WeaponMonoBehaviour weapon = cube.AddComponent<WeaponMonoBehaviour>();
        weapon.muzzleFlashLocations = new List<Transform> { cube.transform };
        weapon.horizontalTransform = weapon.verticalTransform = cube.transform;
        weapon.muzzleFlashPrefab = weapon.muzzleFlashPrefabEnemy = Resources.Load<GameObject>("muzzle flash");
        switch (kind)
        {
            case WeaponCategory.LaserCannon:
                AddParts(cube, "laser projectile", typeof(LaserWeaponMonoBehaviour), typeof(LaserWeaponShootingNodeHolder), typeof(LoadLaserWeaponStatsNodeHolder));
                break;
            case WeaponCategory.RailGun:
                AddParts(cube, "rail projectile", typeof(LaserWeaponMonoBehaviour), typeof(RailWeaponShootingNodeHolder), typeof(LoadLaserWeaponStatsNodeHolder));
                break;
            case WeaponCategory.NanoBeam:
                AddParts(cube, "nano projectile", typeof(LaserWeaponMonoBehaviour), typeof(NanoWeaponShootingNodeHolder), typeof(LoadLaserWeaponStatsNodeHolder));
                break;
            case WeaponCategory.PlasmaCannon:
                AddParts(cube, "plasma projectile", typeof(PlasmaWeaponMonoBehaviour), typeof(PlasmaWeaponShootingNodeHolder), typeof(LoadPlasmaWeaponStatsNodeHolder));
                break;
            case WeaponCategory.Aeroflak:
                AddParts(cube, "flak projectile", typeof(AeroflakWeaponMonoBehaviour), typeof(AeroflakWeaponShootingNodeHolder), typeof(LoadAeroflakWeaponStatsNodeHolder));
                break;
            case WeaponCategory.RocketLauncher:
            case WeaponCategory.Seeker:
                // the launcher's descriptor holder builds all its nodes from the cube's components
                cube.AddComponent<RocketLauncherMonoBehaviour>();
                WeaponProjectileMonoBehaviour rockets = cube.AddComponent<WeaponProjectileMonoBehaviour>();
                rockets.projectilePrefab = rockets.projectilePrefabEnemy = Resources.Load<GameObject>("rocket projectile");
                cube.AddComponent<RocketLauncherEntityDescriptorHolder>();
                break;
            case WeaponCategory.TeslaRam:
                // the ram's blade: a trigger ahead of the cube whose collision observer relays to the ram
                TeslaRamMonoBehaviour ram = cube.AddComponent<TeslaRamMonoBehaviour>();
                GameObject blade = new GameObject("blade");
                blade.transform.SetParent(cube.transform);
                blade.transform.localPosition = Vector3.forward;
                blade.AddComponent<BoxCollider>().isTrigger = true;
                blade.AddComponent<TeslaRamCollisionObserver>().owner = ram;
                foreach (Type node in new[] { typeof(WeaponFireTimingNodeHolder), typeof(FireWeaponNodeHolder), typeof(TeslaRamNodeHolder), typeof(LoadTeslaWeaponStatsNodeHolder), typeof(WeaponSwitchNodeHolder) })
                {
                    cube.AddComponent(node);
                }
                break;
        }
    }

    // A shooting weapon's own component and node holders, its projectile's prefab and the node holders every one carries.
    static void AddParts(GameObject cube, string projectile, params Type[] parts)
    {
        foreach (Type part in parts) cube.AddComponent(part);
        WeaponProjectileMonoBehaviour projectiles = cube.AddComponent<WeaponProjectileMonoBehaviour>();
        projectiles.projectilePrefab = projectiles.projectilePrefabEnemy = Resources.Load<GameObject>(projectile);
        foreach (Type node in new[] { typeof(WeaponFireTimingNodeHolder), typeof(FireWeaponNodeHolder), typeof(WeaponSwitchNodeHolder), typeof(WeaponAimNodeHolder) })
        {
            cube.AddComponent(node);
        }
    }

    // A module's component (its type, the cloak's fade material, the teleport's effect) and node holder, and the
    // cube's renderer, whose material the cloak fades.
    static void BuildModuleCube(WeaponCategory kind, GameObject cube)
    {
        cube.AddComponent<MeshRenderer>().material = new Material(Shader.Find("robot"));
        ModuleMonoBehaviour module = cube.AddComponent<ModuleMonoBehaviour>();
        ModuleType type = (ModuleType)Enum.Parse(typeof(ModuleType), kind.ToString());
        Serialized(module, "type", type);
        if (type == ModuleType.CloakModule) Serialized(module, "fadeToMaterial", new Material(Shader.Find("cloak")));
        if (type == ModuleType.TeleportModule)
        {
            GameObject effect = Resources.Load<GameObject>("teleport effect");
            Serialized(module, "particleShotEffect", effect);
            Serialized(module, "particleShotEffectEnemy", effect);
        }
        cube.AddComponent<ModuleNodeHolder>();
    }

    // The prefabs the weapon and module cubes name, and the shields' (the team's and the enemy's), whose pooled
    // copies are the shields placed.
    static void BuildWeaponPrefab(string name, GameObject prefab)
    {
        switch (name)
        {
            case "laser projectile":
                // with its trail: the pool's copies are switched off while they wait
                prefab.AddComponent<LaserProjectileMonoBehaviour>();
                prefab.AddComponent<LaserProjectileNodeHolder>();
                prefab.AddComponent<TrailRenderer>();
                prefab.AddComponent<LaserProjectileTrailMonoBehaviour>().trailRendererObject = prefab;
                prefab.AddComponent<LaserProjectileTrailNodeHolder>();
                break;
            case "rail projectile":
                prefab.AddComponent<LaserProjectileMonoBehaviour>();
                prefab.AddComponent<RailProjectileNodeHolder>();
                break;
            case "nano projectile":
                prefab.AddComponent<LaserProjectileMonoBehaviour>();
                prefab.AddComponent<NanoProjectileNodeHolder>();
                break;
            case "plasma projectile":
                prefab.AddComponent<PlasmaProjectileMonoBehaviour>();
                prefab.AddComponent<PlasmaProjectileNodeHolder>();
                break;
            case "flak projectile":
                prefab.AddComponent<AeroflakProjectileMonoBehaviour>();
                prefab.AddComponent<AeroflakProjectileNodeHolder>();
                break;
            case "rocket projectile":
                prefab.AddComponent<RocketLauncherProjectileMonoBehaviour>();
                prefab.AddComponent<RocketLauncherProjectileNodeHolder>();
                break;
            case "teleport effect":
                prefab.AddComponent<TeleportEffect>();
                break;
            default:
                if (name != ResourceStrings.Lookup(-700083739) && name != ResourceStrings.Lookup(-700155573)) break;
                prefab.AddComponent<ShieldEntity>();
                prefab.AddComponent<ShieldNodeHolder>();
                foreach (Renderer renderer in prefab.GetComponentsInChildren<Renderer>(true)) renderer.material = new Material((Shader)null);
                break;
        }
    }

    // A serialized private field of a prefab's component, as the prefab sets it.
    static void Serialized(Component component, string field, object value)
    {
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }
}
