/*
 * Resolves named Unity layers to indices once, at class load, and combines them into bit masks for
 * physics queries. Each mask ORs 1 shifted by layer indices, so it holds bit n for every layer n
 * it includes.
 */
using UnityEngine;

internal sealed class PhysicsLayers
{
    /// <summary>
    /// NameToLayer returns -1 for a name the project doesn't define, and 1 &lt;&lt; -1 then sets
    /// bit 31, because C# masks the shift count to five bits.
    /// </summary>
    public static int LayerIndex1 = LayerMask.NameToLayer(ResourceStrings.Lookup(-700118038));
    public static int LayerIndex2 = LayerMask.NameToLayer(ResourceStrings.Lookup(-700118075));
    public static int LayerIndex3 = LayerMask.NameToLayer(ResourceStrings.Lookup(-700118216));
    public static int LayerIndex4 = LayerMask.NameToLayer(ResourceStrings.Lookup(-700118253));
    public static int LayerIndex5 = LayerMask.NameToLayer(ResourceStrings.Lookup(-700118154));
    public static int LayerIndex6 = LayerMask.NameToLayer(ResourceStrings.Lookup(-700118152));
    public static int LayerIndex7 = LayerMask.NameToLayer(ResourceStrings.Lookup(-700118186));
    public static int LayerIndex8 = LayerMask.NameToLayer(ResourceStrings.Lookup(-700118184));
    public static int LayerIndex9 = LayerMask.NameToLayer(ResourceStrings.Lookup(-700119883));
    public static int LayerIndex10 = LayerMask.NameToLayer(ResourceStrings.Lookup(-700119903));
    public static int LayerIndex11 = LayerMask.NameToLayer(ResourceStrings.Lookup(-700119919));
    public static int LayerIndex12 = LayerMask.NameToLayer(ResourceStrings.Lookup(-700119921));
    public static int LayerIndex13 = LayerMask.NameToLayer(ResourceStrings.Lookup(-700119821));
    public static int LayerIndex14 = LayerMask.NameToLayer(ResourceStrings.Lookup(-700119833));
    public static int LayerIndex15 = LayerMask.NameToLayer(ResourceStrings.Lookup(-700119831));
    public static int LayerIndex16 = LayerMask.NameToLayer(ResourceStrings.Lookup(-700119868));
    public static int LayerIndex17 = LayerMask.NameToLayer(ResourceStrings.Lookup(-700120002));
    public static int LayerIndex18 = LayerMask.NameToLayer(ResourceStrings.Lookup(-700120044));
    public static int LayerIndex19 = LayerMask.NameToLayer(ResourceStrings.Lookup(-700120063));
    public static int LayerIndex20 = LayerMask.NameToLayer(ResourceStrings.Lookup(-700119941));
    public static int LayerIndex21 = LayerMask.NameToLayer(ResourceStrings.Lookup(-700119956));
    public static int LayerIndex22 = LayerMask.NameToLayer(ResourceStrings.Lookup(-700119984));
    /// <summary>
    /// Colliders put aside for reuse; no mask holds this layer, so queries pass them by.
    /// </summary>
    public static int InactiveLayer = LayerMask.NameToLayer(nameof(InactiveLayer));
    /// <summary>
    /// Colliders that keep their own layer when a machine's colliders are moved to another.
    /// </summary>
    public static int ExcludedColliders = LayerMask.NameToLayer(nameof(ExcludedColliders));
    /// <summary>
    /// The layers below are the named ones above under the names their callers use. The cube
    /// layers are the three of CubeBlockMask: cubes as built, the local machine's cubes and other
    /// machines' cubes.
    /// </summary>
    public static int Cubes = LayerIndex8;
    public static int CubeLayer = LayerIndex8;
    public static int LocalCubes = LayerIndex11;
    public static int zxg = LayerIndex22;
    /// <summary>
    /// Target colliders. The first commit's ground rays (hover blade, skis, rotor, tracks, wheels:
    /// MovingMask, TurretMask) look on LayerIndex12 and LayerIndex14, its culling gives those two the
    /// terrain's distance and its AI probes LayerIndex14 for the slope ahead, so they are the level's;
    /// the machines stand on the two layers that ShotMask and CharacterCollisionMask both add to them
    /// (the local machine, other machines), which CameraBlockMask leaves out. Machines waiting for a world switch
    /// are on the selectable but unshootable layer (in TurretMask, not in ShotMask); the team base and
    /// fusion tower on the two solid layers that ProjectileHitMask adds to the shield's.
    /// </summary>
    public static int LocalPlayerLayer = LayerIndex19;
    public static int ActiveTargetLayer = LayerIndex19;
    public static int RemotePlayerLayer = LayerIndex21;
    /// <summary>
    /// The AI machines' colliders (built by the game itself) stand on the other machines' layer,
    /// where their rebuilds after a hit put them.
    /// </summary>
    public static int LocalColliders = LayerIndex21;
    public static int TargetLayer = LayerIndex21;
    public static int SwitchingPlayerLayer = LayerIndex15;
    public static int PendingSwitchTargetLayer = LayerIndex15;
    public static int ExcludedLockLayer = LayerIndex15;
    public static int TeamBaseLayer = LayerIndex4;
    public static int FusionTowerLayer = LayerIndex6;
    /// <summary>
    /// Stops projectiles and shots (ProjectileHitMask, ShotMask) but not machines.
    /// </summary>
    public static int LAYER_FUSION_SHIELD = LayerIndex2;
    /// <summary>
    /// Layers that no mask holds.
    /// </summary>
    public static int zxk = LayerIndex7;
    public static int Gadgets = LayerIndex9;
    public static int GO_PLAYERCOLLISION = LayerIndex10;
    public static int zxm = LayerIndex13;
    public static int ExcludedPingLayer = LayerIndex18;
    public static int zxr = LayerIndex20;
    /// <summary>
    /// Static initializers run in text order, so every mask must stay below the indices it uses;
    /// placed above them, it would see 0 and set bit 0. Masks are computed once and won't follow
    /// later changes to the public indices. Example: indices 9 and 8 give 1 &lt;&lt; 9 | 1 &lt;&lt;
    /// 8 = 768.
    /// </summary>
    public static int CubeBlockMask = (1 << LayerIndex11 | 1 << LayerIndex8 | 1 << LayerIndex22);
    public static int ProjectileHitMask = (1 << LayerIndex6 | 1 << LayerIndex4 | 1 << LayerIndex2);
    public static int TurretMask = (1 << LayerIndex14 | 1 << LayerIndex12 | 1 << LayerIndex15);
    /// <summary>
    /// A subset of TurretMask, which holds the same three layers as SelectionMask.
    /// </summary>
    public static int MovingMask = (1 << LayerIndex12 | 1 << LayerIndex14);
    public static int CharacterCollisionMask = (1 << LayerIndex6 | 1 << LayerIndex4 | 1 << LayerIndex12 | 1 << LayerIndex14 | 1 << LayerIndex19 | 1 << LayerIndex21);
    /// <summary>
    /// Same as CharacterCollisionMask, except that LayerIndex6 and LayerIndex4 are replaced by
    /// LayerIndex2.
    /// </summary>
    public static int ShotMask = (1 << LayerIndex2 | 1 << LayerIndex12 | 1 << LayerIndex14 | 1 << LayerIndex19 | 1 << LayerIndex21);
    public static int HeadLayerMask = (1 << LayerIndex2);
    public static int ZoneLayerMask = (1 << LayerIndex6);
    /// <summary>
    /// The level's two layers, which its ground and walls stand on.
    /// </summary>
    public static int ZoneAndGroundMask = (1 << LayerIndex12 | 1 << LayerIndex14);
    /// <summary>
    /// CharacterCollisionMask plus LayerIndex15.
    /// </summary>
    public static int SolidMask = (1 << LayerIndex6 | 1 << LayerIndex4 | 1 << LayerIndex12 | 1 << LayerIndex14 | 1 << LayerIndex15 | 1 << LayerIndex19 | 1 << LayerIndex21);
    public static int ExtendedSolidMask = (1 << LayerIndex6 | 1 << LayerIndex4 | 1 << LayerIndex12 | 1 << LayerIndex14 | 1 << LayerIndex15 | 1 << LayerIndex19 | 1 << LayerIndex21 | 1 << LayerIndex2);
    /// <summary>
    /// Holds exactly the same layers as ExtendedSolidMask, which is SolidMask plus LayerIndex2,
    /// only listed in another order.
    /// </summary>
    public static int FullSolidMask = (1 << LayerIndex6 | 1 << LayerIndex4 | 1 << LayerIndex2 | 1 << LayerIndex12 | 1 << LayerIndex14 | 1 << LayerIndex15 | 1 << LayerIndex19 | 1 << LayerIndex21);
    public static int BuildPlacementMask = (1 << LayerIndex6 | 1 << LayerIndex5 | 1 << LayerIndex17 | 1 << LayerIndex3 | 1 << LayerIndex1 | 1 << LayerIndex16 | 1 << LayerIndex6 | 1 << LayerIndex19 | 1 << LayerIndex20 | 1 << LayerIndex21);
    public static int CameraBlockMask = (1 << LayerIndex6 | 1 << LayerIndex4 | 1 << LayerIndex3 | 1 << LayerIndex12 | 1 << LayerIndex14);
    public static int SelectionMask = (1 << LayerIndex14 | 1 << LayerIndex12 | 1 << LayerIndex15);
    /// <summary>
    /// The ground is the level's two layers, the ones the movement parts' ground rays look on.
    /// </summary>
    public static int GroundMask = (1 << LayerIndex12 | 1 << LayerIndex14);
    public static int zye = ZoneAndGroundMask;
    public static int zyk = MovingMask;
    public static int ObstacleMask = ZoneAndGroundMask;
    public static int PingMask = (ZoneAndGroundMask | MovingMask);
    public static int CAST_PLAYER_MASK = CharacterCollisionMask;
    public static int LockOnMask = ShotMask;
    public static int ShieldAndRigidbodyMask = (1 << LayerIndex2 | 1 << LayerIndex19 | 1 << LayerIndex21);
    /// <summary>
    /// What the player's shots and crosshair meet: ShotMask, the team base and the fusion tower.
    /// </summary>
    public static int LAYER_FILTER_DAMAGE = (ShotMask | 1 << LayerIndex4 | 1 << LayerIndex6);
    public static int LAYER_FILTER_DAMAGE_PLAYER = (1 << LayerIndex19 | 1 << LayerIndex21);
    /// <summary>
    /// What an AI's shots (and a non-player's ion cannon) hit: the local player's machine and the
    /// other machines.
    /// </summary>
    public static int LAYER_FILTER_DAMAGE_ENEMY = (1 << LayerIndex19 | 1 << LayerIndex21);
    public static int LAYER_FILTER_DAMAGE_OTHERS = (1 << LayerIndex21 | 1 << LayerIndex4 | 1 << LayerIndex6 | 1 << LayerIndex2);
    public static int LAYER_FILTER_ENVIRONMENT = ZoneAndGroundMask;
    public static int LAYER_FILTER_SHIELD = (1 << LayerIndex2);
    public static int LAYER_FILTER_DAMAGE_PLAYERS_AND_ENVIRONMENT = (LAYER_FILTER_DAMAGE_PLAYER | LAYER_FILTER_ENVIRONMENT);
    public static int LAYER_FILTER_DAMAGE_ENEMY_AND_ENVIRONMENT = (LAYER_FILTER_DAMAGE_ENEMY | LAYER_FILTER_ENVIRONMENT);
}
