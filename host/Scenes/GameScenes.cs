// What the program's scenes and prefabs held (they are not in the sources): the scene table (scene name token
// to the component that starts it) and, for each scene, the objects under its root that the jobs need, with
// their starting state and wiring, in their plainest form; art stays blank. Program.Main holds them, and so
// does a test, through the same call. Each scene's part stands in its own file beside this one.
using UnityEngine;

public static partial class GameScenes
{
    public const string LogIn = "Login";
    public static readonly string Garage = ResourceStrings.Lookup(-700061715);
    public static readonly string TestMode = ResourceStrings.Lookup(-700069508);
    public static readonly string Practice = GameModeType.PraticeMode.ToString();
    // the map the stand-in lobby sends players to (stubs/Servers/Battle)
    public const string Multiplayer = "MultiplayerBattle";

    /// <summary>
    /// Has the engine load the program's scenes and prefabs with what they held.
    /// </summary>
    public static void Hold()
    {
        EngineHost.SceneTable[LogIn] = "Login.Login";
        EngineHost.SceneTable[Garage] = "EditorContext";
        EngineHost.SceneTable[TestMode] = "SimulationContextTestMode";
        EngineHost.SceneTable[Multiplayer] = "SimulationContextMultiplayer";
        EngineHost.SceneTable[Practice] = "SimulationContextSinglePlayerAI";
        EngineHost.SceneBuilding = Build;
        EngineHost.PrefabBuilding = BuildPrefab;
    }

    static void Build(string scene, GameObject root)
    {
        if (scene == LogIn) BuildLogIn(root);
        else if (scene == Garage)
        {
            BuildGarage(root);
            BuildGarageShops(root);
            BuildGarageSocial(root);
            BuildGarageSettings(root);
        }
        else if (scene == Practice || scene == TestMode) BuildBattle(scene, root);
        else if (scene == Multiplayer) BuildMultiplayer(root);
        BuildWeaponViews(scene, root);
    }

    static void BuildPrefab(string name, GameObject prefab)
    {
        BuildCubeAsset(name, prefab);
        BuildWeaponAsset(name, prefab);
    }

    static partial void BuildLogIn(GameObject root);
    static partial void BuildGarage(GameObject root);
    static partial void BuildGarageShops(GameObject root);
    static partial void BuildGarageSocial(GameObject root);
    static partial void BuildGarageSettings(GameObject root);
    static partial void BuildBattle(string scene, GameObject root);
    static partial void BuildMultiplayer(GameObject root);
    static partial void BuildCubeAsset(string name, GameObject asset);
    static partial void BuildWeaponAsset(string name, GameObject asset);
    static partial void BuildWeaponViews(string scene, GameObject root);
}
