using System.Collections;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Tasks;
using UnityEngine;

/// <summary>
/// Builds the machine of every robot the match registered (the lobby's handles, or the practice
/// robot; the player's own as the local one, the others' as remote ones) once the battle's scene
/// has started (a frame after the framework is up: the level's spawn points are in) and the cube
/// catalog is there, and hands each to the loaded machines under its player's name: the loading
/// panels wait for them, and the spawn commands activate and place them (hidden until then).
/// </summary>
internal sealed class PlayerMachineLoader : IWaitForFrameworkInitialization
{
    [Inject]
    internal MachineBuilder2 MachineBuilder { private get; set; }

    [Inject]
    internal ApplicationEvents LoadedMachines { private get; set; }

    [Inject]
    internal ICubeCatalog CubeCatalog { private get; set; }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        TaskRunner.Instance.Run(LoadAfterSceneStart(), true);
    }

    IEnumerator LoadAfterSceneStart()
    {
        yield return null;
        CubeCatalog.RunWhenCubeCatalogReady(LoadMachines);
    }

    void LoadMachines()
    {
        string localName = ServiceLocator.GetInstance().GetUserName().ToUpper();
        foreach (AssetHandle handle in new List<AssetHandle>(MachineRegistry.GetAll()))
        {
            string name = handle.GetKey();
            MachineViewContext machine = new MachineViewContext();
            machine.machineModel = MachineRegistry.CreateModel(name);
            machine.weaponOrder = handle.weaponOrder;
            MachineWeaponSet weapons;
            CharacterView view;
            if (name.ToUpper() == localName) MachineBuilder.SpawnPlayerMachine(ref machine, Vector3.zero, Quaternion.identity, true, out weapons, out view);
            else
            {
                MachineBuilder.SpawnDroneMachine(ref machine, Vector3.zero, Quaternion.identity, out weapons, out view);
                // the other player's aim, which its streamed motion sets
                view.rigidBody.gameObject.AddComponent<WeaponRaycast>();
            }
            machine.moduleList = new List<CharacterView> { view };
            machine.machineObject = view.machineRoot;
            machine.machineObject.SetActive(false);
            machine.graphRoot = weapons.graphRoot;
            machine.weaponRaycast = view.rigidBody.GetComponent<WeaponRaycast>();
            LoadedMachines.AddMachine(handle.piw, name, machine, null);
        }
    }
}
