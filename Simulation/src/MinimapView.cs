/*
 * NGUI view of the battle minimap: registers itself and the minimap engine on Start. Keeps the
 * map's texture, the bases and towers, the local player's sprite and a sprite per tracked player
 * with its position, rotation, team and visibility, as the engine sets them. To the ping engines it
 * is the minimap component: its size on screen (unscaled, and as the zoom scales it), its offset
 * from the screen's corner, the zoom, the ping context, the cursors and the ping indicators.
 */
using System.Collections.Generic;
using Svelto.IoC;
using UnityEngine;

public sealed class MinimapView : MonoBehaviour, Simulation.IMiniMapViewComponent, Svelto.ES.Legacy.IComponent
{
    public UITexture mapTexture;
    public float halfMapSize = 100f;
    public float zoomedScale = 2f;
    public Vector2 pixelOffset;
    public float closeTime = 0.5f;
    public Texture2D defaultMouseCursor;
    public Texture2D pingMouseCursor;
    // the indicator prefab of each ping type, in the order of the type's values
    public string[] pingIndicatorNames = new string[0];

    bool _zoomed;
    bool _pingContextActive;
    bool _canPing;

    sealed class PlayerSprite
    {
        public bool isAlly;
        public bool isPlatoonMate;
        public bool isEnabled = true;
        public bool isSpotted;
        public Vector2 position;
        public Quaternion rotation;
    }

    readonly Dictionary<int, PlayerSprite> _players = new Dictionary<int, PlayerSprite>();
    readonly Dictionary<int, Vector2> _towerPositions = new Dictionary<int, Vector2>();
    readonly Dictionary<int, bool> _towerTeams = new Dictionary<int, bool>();
    readonly List<KeyValuePair<Vector2, bool>> _bases = new List<KeyValuePair<Vector2, bool>>();
    bool _mainPlayerRegistered;
    Vector2 _mainPlayerPosition;
    Quaternion _mainPlayerRotation;
    Quaternion _cameraRotation;

    [Inject]
    internal MinimapEngine minimapEngine { private get; set; }

    public void Start()
    {
        minimapEngine.SetMinimapView(this);
    }

    public void SetTexture(Texture texture)
    {
        mapTexture.mainTexture = texture;
    }

    public void SetBasePosition(Vector2 position, bool neutral)
    {
        _bases.Add(new KeyValuePair<Vector2, bool>(position, neutral));
    }

    public void SetTowerPosition(Vector2 position, int id)
    {
        _towerPositions[id] = position;
    }

    public void SetTowerTeam(bool team, int id)
    {
        _towerTeams[id] = team;
    }

    public void RegisterMainPlayer()
    {
        _mainPlayerRegistered = true;
    }

    public void UnregisterMainPlayer()
    {
        _mainPlayerRegistered = false;
    }

    public void OnInitialGuiDisabled()
    {
        gameObject.SetActive(false);
    }

    public void RegisterPlayer(int playerId, bool isAlly, bool isPlatoonMate)
    {
        PlayerSprite sprite = new PlayerSprite();
        sprite.isAlly = isAlly;
        sprite.isPlatoonMate = isPlatoonMate;
        _players[playerId] = sprite;
    }

    public void UnregisterPlayer(int playerId)
    {
        _players.Remove(playerId);
    }

    public void UpdatePlayerSprite(Vector2 position, Quaternion playerRotation, Quaternion cameraRotation)
    {
        _mainPlayerPosition = position;
        _mainPlayerRotation = playerRotation;
        _cameraRotation = cameraRotation;
    }

    public void UpdateSprite(int playerId, Vector2 position, Quaternion rotation)
    {
        PlayerSprite sprite;
        if (_players.TryGetValue(playerId, out sprite))
        {
            sprite.position = position;
            sprite.rotation = rotation;
        }
    }

    public void Enable(int playerId, bool enabled)
    {
        PlayerSprite sprite;
        if (_players.TryGetValue(playerId, out sprite))
        {
            sprite.isEnabled = enabled;
        }
    }

    public void PingSpottedPlayer(int playerId)
    {
        PlayerSprite sprite;
        if (_players.TryGetValue(playerId, out sprite))
        {
            sprite.isSpotted = true;
        }
    }

    public float GetScaledHalfMapSize()
    {
        return _zoomed ? halfMapSize * zoomedScale : halfMapSize;
    }

    public float GetUnscaledHalfMapSize()
    {
        return halfMapSize;
    }

    public Vector2 GetPixelOffset()
    {
        return pixelOffset;
    }

    public bool GetIsMinimapZoomed()
    {
        return _zoomed;
    }

    public void ToggleMinimap()
    {
        _zoomed = !_zoomed;
    }

    public bool GetIsPingContextActive()
    {
        return _pingContextActive;
    }

    public void SetIsPingContextActive(bool active)
    {
        _pingContextActive = active;
    }

    public bool GetCanPing()
    {
        return _canPing;
    }

    public void SetCanPing(bool canPing)
    {
        _canPing = canPing;
    }

    public float GetCloseTime()
    {
        return closeTime;
    }

    public Texture2D GetDefaultMouseCursor()
    {
        return defaultMouseCursor;
    }

    public Texture2D GetPingMouseCursor()
    {
        return pingMouseCursor;
    }

    public string GetPingIndicatorNameOfType(Simulation.PingType type)
    {
        return pingIndicatorNames[(int)type];
    }
}
