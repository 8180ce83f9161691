using System;
using UnityEngine;

public static partial class GameScenes
{
    // The multiplayer map: the object of the shared network components (found by its tag), the level's ground (2 m
    // under the spawn points), the level's effects
    // (dead cubes, teleport), the minimap, the camera, the HUD's hints, their widget (its panel hidden) and power bar,
    // the pause menu with its panel per menu type (the battle's with its surrender and quit buttons) and the quit
    // confirmation with its confirm and cancel buttons, the modes' views: the protonium core with its
    // particle systems, the player's team fusion shield (off the spawn line, where a carried core is delivered),
    // the normal battle's stats HUD with a hexagon per fusion tower, the Pit's HUD, the team's surrender vote (it hides
    // itself at its start), the battle stats panel (hidden until the game ends) with its confirm button, its player row
    // template (hidden: each player's row is a copy) and the player's level and level progress. The spawn points are the
    // battle server's.
    static partial void BuildMultiplayer(GameObject root)
    {
        new GameObject("network") { tag = ResourceStrings.Lookup(-700066266) }.transform.parent = root.transform;
        foreach (Type view in new[] { typeof(DeadCubeEffectData), typeof(MachineTeleportData), typeof(MinimapView), typeof(SimulationCamera), typeof(HintSystemData), typeof(HintSystemWidget), typeof(Simulation.PowerBarNodeHolder), typeof(Simulation.Pit.PitModeHudView) })
        {
            EngineHost.AddSceneObject(root, view);
        }
        root.GetComponentInChildren<HintSystemWidget>().panelGameObject.SetActive(false);
        PauseMenuWidgetSimulation menu = (PauseMenuWidgetSimulation)EngineHost.AddSceneObject(root, typeof(PauseMenuWidgetSimulation));
        menu.menuTypePanels = MultiplayerChildren(menu.gameObject, Enum.GetValues(typeof(PauseMenuWidgetSimulation.MenuType)).Length, "panel");
        GameObject battlePanel = menu.menuTypePanels[(int)PauseMenuWidgetSimulation.MenuType.BattleMode];
        MultiplayerButton(battlePanel, "surrender", menu.transform, ButtonType.Surrender);
        MultiplayerButton(battlePanel, "quit", menu.transform, ButtonType.QuitGame);
        menu.confirmQuitDialog = MultiplayerChildren(menu.gameObject, 1, "confirmQuitDialog")[0];
        MultiplayerButton(menu.confirmQuitDialog, "quitConfirm", menu.transform, ButtonType.Confirm);
        MultiplayerButton(menu.confirmQuitDialog, "quitCancel", menu.transform, ButtonType.Cancel);
        ProtoniumCoreController core = (ProtoniumCoreController)EngineHost.AddSceneObject(root, typeof(ProtoniumCoreController));
        core.particles = Array.ConvertAll(MultiplayerChildren(core.gameObject, 5, "particles"), p => p.AddComponent<ParticleSystem>());
        AlliesFusionShield shield = (AlliesFusionShield)EngineHost.AddSceneObject(root, typeof(AlliesFusionShield));
        shield.transform.position = new Vector3(0f, 0f, 30f);
        shield.capsuleCollider.radius = 5f;
        Simulation.NormalModeBattleStatsView stats = (Simulation.NormalModeBattleStatsView)EngineHost.AddSceneObject(root, typeof(Simulation.NormalModeBattleStatsView));
        stats.TowerHexagons = Array.ConvertAll(MultiplayerChildren(stats.gameObject, (int)LayerPosition.count, "hexagon"), h => h.AddComponent<UISprite>());
        GameObject ground = new GameObject("ground") { layer = PhysicsLayers.LayerIndex14 };
        ground.transform.parent = root.transform;
        ground.transform.position = new Vector3(0f, -2.5f, 0f);
        ground.AddComponent<BoxCollider>().size = new Vector3(2000f, 1f, 2000f);
        EngineHost.AddSceneObject(root, typeof(SurrenderVoteView));
        BattleStatsView statsPanel = (BattleStatsView)EngineHost.AddSceneObject(root, typeof(BattleStatsView));
        UIGenericButtonBroadcaster confirm = MultiplayerChildren(statsPanel.gameObject, 1, "ConfirmButton")[0].AddComponent<UIGenericButtonBroadcaster>();
        confirm.listener = statsPanel.transform;
        confirm.buttonType = ButtonType.Confirm;
        statsPanel.playerRow = (BattleStatsPlayerWidget)EngineHost.AddSceneObject(statsPanel.gameObject, typeof(BattleStatsPlayerWidget));
        statsPanel.playerRow.gameObject.SetActive(false);
        EngineHost.AddSceneObject(statsPanel.gameObject, typeof(HUDPlayerLevelUpdater));
        EngineHost.AddSceneObject(statsPanel.gameObject, typeof(HUDPlayerLevelProgress));
    }

    // a button of the name under a multiplayer map's view, which tells the listener its type
    static void MultiplayerButton(GameObject view, string name, Transform listener, ButtonType type)
    {
        UIGenericButtonBroadcaster button = MultiplayerChildren(view, 1, name)[0].AddComponent<UIGenericButtonBroadcaster>();
        button.listener = listener;
        button.buttonType = type;
    }

    // count objects under a multiplayer map's view
    static GameObject[] MultiplayerChildren(GameObject view, int count, string name)
    {
        GameObject[] children = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            children[i] = new GameObject(name);
            children[i].transform.parent = view.transform;
        }
        return children;
    }
}
