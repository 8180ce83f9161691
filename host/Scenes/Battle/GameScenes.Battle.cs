using System;
using UnityEngine;

public static partial class GameScenes
{
    // The practice and test-mode levels: the views (the minimap, the camera, the hints and their widget (its panel hidden), the power bar, the
    // practice HUD's kills and high score, the pause menu with its panel per menu type, the test-mode panel with
    // its leave button) and the level's content (the practice level's AI path, two nodes long, and a wall, on the
    // ground's layer, off the path to its right, that hides the spawn point from the path's first stretch and
    // ends short of the line from its last; a spawn point; the dead-cube effects; the teleport's explosion; the
    // ground, on the ground's layer, level with the spawn point).
    // The context hands what is under its root when it wakes to its root.
    static partial void BuildBattle(string scene, GameObject root)
    {
        foreach (Type view in new[] { typeof(MinimapView), typeof(SimulationCamera), typeof(HintSystemData), typeof(HintSystemWidget), typeof(Simulation.PowerBarNodeHolder) })
        {
            EngineHost.AddSceneObject(root, view);
        }
        root.GetComponentInChildren<HintSystemWidget>().panelGameObject.SetActive(false);
        PauseMenuWidgetSimulation menu = (PauseMenuWidgetSimulation)EngineHost.AddSceneObject(root, typeof(PauseMenuWidgetSimulation));
        menu.menuTypePanels = new GameObject[5];
        for (int i = 0; i < menu.menuTypePanels.Length; i++)
        {
            menu.menuTypePanels[i] = new GameObject(((PauseMenuWidgetSimulation.MenuType)i).ToString());
            menu.menuTypePanels[i].transform.SetParent(menu.transform);
        }
        // the test-mode panel's leave button (the practice battle shows that panel too)
        GameObject leave = new GameObject("leave");
        leave.transform.SetParent(menu.menuTypePanels[(int)PauseMenuWidgetSimulation.MenuType.TestMode].transform);
        UIGenericButtonBroadcaster button = leave.AddComponent<UIGenericButtonBroadcaster>();
        button.listener = menu.transform;
        button.buttonType = ButtonType.Confirm;
        if (scene == Practice)
        {
            EngineHost.AddSceneObject(root, typeof(HUDPracticeKillsUpdater));
            EngineHost.AddSceneObject(root, typeof(HUDPracticeHighScoreUpdater));
            GameObject level = new GameObject("path");
            level.transform.SetParent(root.transform);
            Simulation.SinglePlayer.PathNode start = level.AddComponent<Simulation.SinglePlayer.PathNode>();
            GameObject next = new GameObject("node");
            next.transform.SetParent(level.transform);
            next.transform.position = new Vector3(0f, 0f, 25f);
            start.NextNode = next.AddComponent<Simulation.SinglePlayer.PathNode>();
            level.AddComponent<Simulation.SinglePlayer.PathController>().StartingNode = start;
            GameObject wall = new GameObject("wall") { layer = PhysicsLayers.LayerIndex14 };
            wall.transform.SetParent(root.transform);
            wall.transform.position = new Vector3(20f, 0f, 26.5f);
            wall.AddComponent<BoxCollider>().size = new Vector3(1f, 100f, 13f);
        }
        GameObject spawn = new GameObject("spawn");
        spawn.transform.SetParent(root.transform);
        spawn.transform.position = new Vector3(40f, 0f, 60f);
        spawn.AddComponent<SpawnPoints>().spawningPoints = new[] { spawn.AddComponent<SpawningPoint>() };
        DeadCubeEffectData deadCubes = spawn.AddComponent<DeadCubeEffectData>();
        deadCubes.debrisPrefabPlayer = new GameObject("debris");
        deadCubes.deadCubePrefabPlayer = new GameObject("dead");
        deadCubes.protoniumDestroy = new GameObject("protonium");
        deadCubes.protoniumDestroy_N = new GameObject("protoniumN");
        deadCubes.protoniumDestroy_E = new GameObject("protoniumE");
        spawn.AddComponent<MachineTeleportData>().ExplosionPrefab = new GameObject("explosion");
        GameObject ground = new GameObject("ground") { layer = PhysicsLayers.LayerIndex14 };
        ground.transform.parent = root.transform;
        ground.transform.position = new Vector3(0f, -0.5f, 0f);
        ground.AddComponent<BoxCollider>().size = new Vector3(2000f, 1f, 2000f);
    }
}
