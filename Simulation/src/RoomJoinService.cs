/*
 * Chooses a lobby room to join from a room listing filtered by game mode, and checks the joined
 * room afterwards. ConnectToLobby first asks for the player's party state through a service
 * request, and while that request is pending a flag holds back every room listing, which waits
 * through a coroutine that checks once per frame. Candidate rooms are those whose stored mode
 * parses to the wanted mode and that are not flagged closed; among them the one with the fewest
 * connected players wins. LoadRoomState records the party state that IsWrongRoom uses to choose
 * between comparing room ids and comparing modes, and ValidateRoom re-lists rooms to disconnect
 * from a room that vanished or was refreshed too recently.
 */
using System.Collections.Generic;
using PlayerEvriVex;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class RoomJoinService : ILobbyService
{
    /// <summary>
    /// Set by LoadRoomState from party.IsInitialized(); while true, IsWrongRoom compares room ids
    /// against _friendRoomId and ignores game modes.
    /// </summary>
    bool _hasFriends;
    string _friendRoomId;
    /// <summary>
    /// Set when the party request is sent and cleared in both its success and error callbacks, so
    /// deferred listings go ahead even after a failed request.
    /// </summary>
    bool _isRequestingServiceToJoinARoomOrCreateOne;

    [Svelto.IoC.Inject] internal IServiceRequestFactory RequestFactory { private get; set; }
    /// <summary>
    /// GetIsUserInPartyService creates its party request through this property, used as an
    /// IServiceRequestFactory.
    /// </summary>
    [Svelto.IoC.Inject] internal RequestFactory ServiceContainer { private get; set; }
    /// <summary>
    /// Supplies the currently selected mode, used for IsWrongRoom and whenever no listed room
    /// provides a mode.
    /// </summary>
    [Svelto.IoC.Inject] internal GameModeProvider GameModeProvider { private get; set; }

    /// <summary>
    /// Asks for the party state first. Room listing then waits until that request completes.
    /// </summary>
    public void ConnectToLobby(Client clientToHub, string gameId, System.Action<string, GameModeType> OnRoomFound)
    {
        GetIsUserInPartyService(party =>
        {
            _joinClosestRoomToGameMode(clientToHub, gameId, party, OnRoomFound);
        });
    }

    /// <summary>
    /// Enum.Parse throws if the stored text is not a GameModeType name; callers reach here only
    /// with rooms that have the mode key.
    /// </summary>
    static GameModeType _convertStringToGameMode(RoomInfo room)
    {
        return (GameModeType)System.Enum.Parse(typeof(GameModeType), room.RoomData[BoltGameID.GameModeType]);
    }

    /// <summary>
    /// Returns null when no room passes the mode and closed filters, including when rooms is empty.
    /// </summary>
    RoomInfo _findSpecificRoom(RoomInfo[] rooms, GameModeType gameMode)
    {
        RoomInfo closestRoom = _calculateClosestRoom(rooms, gameMode);

        return closestRoom;
    }

    /// <summary>
    /// The listing error callback is empty, so on a listing error OnRoomFound is never called.
    /// </summary>
    public void JoinGameMode(Client clientToHub, GameModeType gameMode, string roomType, System.Action<string> OnRoomFound)
    {
        _runWhileLoadingIsFinished(() =>
        {
            clientToHub.Multiplayer.ListRooms(roomType, null, 0, 0, delegate (RoomInfo[] rooms)
            {
                RoomInfo room = _findSpecificRoom(rooms, gameMode);

                // A null here means no open room matched the mode.
                if (room == null)
                {
                    string errorMessage = "[JoinOrCreateRoomService::AskJoinSpecificRoom] Found a room with incorrect mode ";
                    // The exception is raised inside the listing callback, not returned to whoever
                    // called JoinGameMode.
                    throw new System.Exception(errorMessage);
                }

                OnRoomFound(room.Id);
            }, delegate (PlayerIOError error)
            {

            });
        });
    }

    /// <summary>
    /// Returns true when the caller should treat the room as wrong: either a party room id
    /// mismatch, or an empty id, or a mode mismatch.
    /// </summary>
    public bool IsWrongRoom(string actualRoomId, GameModeType gameMode)
    {
        if (_hasFriends)
        {
            if (actualRoomId != _friendRoomId)
            {
                Utility.Console.LogError("[JoinOrCreateRoomService::CheckRoomFound] Joined room id is different from your current friend room id");
                return true;
            }
            return false;
        }
        else
        {
            if (string.IsNullOrEmpty(actualRoomId))
            {
                return true;
            }

            // Only the provider's current mode is compared with gameMode; a non-empty room id is
            // not checked any further.
            return !_gameModeIsMatching(GameModeProvider.GetGameMode(), gameMode);
        }
    }

    /// <summary>
    /// Until this runs, _hasFriends is false, so IsWrongRoom falls back to the mode comparison.
    /// </summary>
    public void LoadRoomState(Party party)
    {
        _hasFriends = party.IsInitialized();
        _friendRoomId = party.GetCode();
    }

    /// <summary>
    /// lastTimeRoomsRefreshed is the baseline refresh time, and the listing is deferred until any
    /// pending party request finishes.
    /// </summary>
    internal void ValidateRoom(Client clientToHub, PlayerIoConnection connection, System.DateTime lastTimeRoomsRefreshed, string actualRoomId, string roomType)
    {
        Callback<RoomInfo[]> onLoadingIsFinished = delegate (RoomInfo[] rooms)
        {
            _onLoadingFinished(connection, lastTimeRoomsRefreshed, actualRoomId, rooms);
        };
        // The listing callback is built before this guard, but it is never run when either
        // argument is null.
        if (clientToHub == null || connection == null)
        {
            return;
        }

        _runWhileLoadingIsFinished(() => {
            clientToHub.Multiplayer.ListRooms(roomType, null, 0, 0,
                onLoadingIsFinished
                , delegate (PlayerIOError error)
                {

                });
        });
    }

    public static System.DateTime ParseRoomDate(string roomCreationTime)
    {
        // Dates are parsed with en-US rules no matter what the device culture is.
        return System.DateTime.Parse(roomCreationTime, new System.Globalization.CultureInfo("en-US", false));
    }

    void _onLoadingFinished(PlayerIoConnection connection, System.DateTime newRefreshedTime, string actualRoomId, RoomInfo[] rooms)
    {
        bool itHasNewLastRefreshedTime = false;
        bool wasInTheServerBrowserRooms = false;
        // Example: if actualRoomId is listed with a refresh time equal to or older than the
        // baseline, the loop ends with the room found and no newer time, so nothing happens.
        for (int i = 0; i < rooms.Length; i++)
        {
            RoomInfo room = rooms[i];
            if (actualRoomId == room.Id)
            {
                wasInTheServerBrowserRooms = true;
                // Reading the refresh entry throws if the matched room has no such key.
                System.DateTime lastTimeRefreshed = ParseRoomDate(room.RoomData[BoltGameID.RefreshTime]);
                // A refresh time newer than the known one, or the room missing from the list,
                // leads to a disconnect.
                if (lastTimeRefreshed > newRefreshedTime)
                {
                    itHasNewLastRefreshedTime = true;
                    break;
                }
            }
        }

        if (itHasNewLastRefreshedTime || !wasInTheServerBrowserRooms)
        {
            RemoteLogger.LogErrorWithDefaults("RoomID: " + actualRoomId,
                "states that BOUND BROWSER: " + wasInTheServerBrowserRooms + ",",
                string.Empty,
                null);

            Utility.Console.LogError("JoinOrCreateRoomService :: _onLoadingFinished :: RoomId Failed to find: " + wasInTheServerBrowserRooms + "," + actualRoomId);
            // The disconnect happens after both logs, for either failure case.
            connection.Disconnect();
        }
    }

    /// <summary>
    /// Defers the action until any pending party request has finished, checking once per frame.
    /// </summary>
    void _runWhileLoadingIsFinished(System.Action action)
    {
        TaskRunner.Instance.Run(_waitWhileLoadingIsFinished(action), true);
    }

    [System.Diagnostics.DebuggerHidden]
    System.Collections.IEnumerator _waitWhileLoadingIsFinished(System.Action action)
    {
        // With no request pending the action runs on the first step without yielding.
        while (_isRequestingServiceToJoinARoomOrCreateOne == true)
        {
            yield return null;
        }
        action();
    }

    RoomInfo _calculateClosestRoom(RoomInfo[] rooms, GameModeType gameMode)
    {
        List<RoomInfo> openRooms = _buildListOfOpenRooms(rooms, gameMode);

        return _findRoomWithLeastPlayers(openRooms);
    }

    List<RoomInfo> _buildListOfOpenRooms(RoomInfo[] rooms, GameModeType gameMode)
    {
        List<RoomInfo> openRooms = new List<RoomInfo>();
        for (int i = 0; i < rooms.Length; i++)
        {
            if (_roomIsMatching(rooms[i], gameMode))
            {
                // Despite the name, this passes every room not flagged Closed; no refresh-time
                // entry is looked up.
                if (_roomHasRefreshTime(rooms[i].RoomData))
                {
                    openRooms.Add(rooms[i]);
                }
            }
        }

        return openRooms;
    }

    bool _roomHasRefreshTime(Dictionary<string, string> roomData)
    {
        return !_roomClosedOrPrivate(roomData);
    }

    bool _roomIsMatching(RoomInfo room, GameModeType gameMode)
    {
        if (room.RoomData.ContainsKey(BoltGameID.GameModeType) == false)
        {
            return false;
        }

        GameModeType roomGameMode = _convertStringToGameMode(room);
        return _gameModeIsMatching(gameMode, roomGameMode);
    }

    bool _gameModeIsMatching(GameModeType gameModeSelected, GameModeType gameModeFound)
    {
        return gameModeFound == gameModeSelected;
    }

    bool _roomClosedOrPrivate(Dictionary<string, string> roomData)
    {
        // Only rooms whose closed flag is exactly "Closed" are excluded. A missing key counts as
        // open.
        return roomData.ContainsKey(BoltGameID.ClosedAndPrivated)
            && roomData[BoltGameID.ClosedAndPrivated] == "Closed";
    }

    RoomInfo _findRoomWithLeastPlayers(List<RoomInfo> openRooms)
    {
        return _discoverClosestToMatchByConnectedPlayerCount(openRooms);
    }

    /// <summary>
    /// Example: open rooms with counts 3, 1, 2 pick the room with 1; ties keep the earlier room
    /// because the comparison is strict, and an empty list returns null.
    /// </summary>
    RoomInfo _discoverClosestToMatchByConnectedPlayerCount(List<RoomInfo> openRooms)
    {
        int closestPlayerCount = int.MaxValue;
        RoomInfo closestToMatch = null;

        for (int i = 0; i < openRooms.Count; i++)
        {
            // A room with no player-count entry is picked at once, ahead of any counted room.
            if (openRooms[i].RoomData.ContainsKey(BoltGameID.CubeConnectedPlayerDataKey) == false)
            {
                return openRooms[i];
            }
            // int.Parse throws if the stored count is not numeric.
            int connectedPlayerCount = int.Parse(openRooms[i].RoomData[BoltGameID.CubeConnectedPlayerDataKey]);

            if (connectedPlayerCount < closestPlayerCount)
            {
                closestPlayerCount = connectedPlayerCount;
                closestToMatch = openRooms[i];
            }
        }

        return closestToMatch;
    }

    void GetIsUserInPartyService(System.Action<Party> onPartyStatusReceived)
    {
        // This flag blocks every deferred room listing until the party answer arrives.
        _isRequestingServiceToJoinARoomOrCreateOne = true;
        // The RequestFactory-typed property is used here through its IServiceRequestFactory
        // interface.
        IServiceRequestFactory serviceRequestFactory = ServiceContainer;
        var serviceRequest = serviceRequestFactory.Create<IAnswerRequest>();
        ServiceAnswer<Party> answer = new ServiceAnswer<Party>(

            delegate (Party party)
            {
                _isRequestingServiceToJoinARoomOrCreateOne = false;
                onPartyStatusReceived(party);
            },
            error =>
            {
                _isRequestingServiceToJoinARoomOrCreateOne = false;
                ErrorWindow.ShowStandardErrorWindow(error);
            }
        );
        // The request is sent only after the answer is attached, so both callbacks can clear the
        // waiting flag.
        serviceRequest.SetAnswer(answer).Execute();
    }

    /// <summary>
    /// A party member always gets the party code as room id; a solo player gets a listed room id or
    /// null.
    /// </summary>
    void _joinClosestRoomToGameMode(Client clientToHub, string gameId, Party party, System.Action<string, GameModeType> OnRoomFound)
    {
        if (party.IsInitialized())
        {
            _runWhileLoadingIsFinished(delegate
            {
                clientToHub.Multiplayer.ListRooms(gameId, null, 0, 0, delegate (RoomInfo[] rooms)
                {
                    RoomInfo roomInfo = _findSpecificRoom(rooms, GameModeProvider.GetGameMode());

                    // A party joins by its own code and takes the mode from a matching room when one is listed.
                    // Without a matching room the selected mode is used.
                    OnRoomFound(party.GetCode(), roomInfo != null ? _convertStringToGameMode(roomInfo) : GameModeProvider.GetGameMode());
                }, delegate (PlayerIOError error)
                {
                    // A listing error still lets the party join by its code, using the selected
                    // mode.
                    OnRoomFound(party.GetCode(), GameModeProvider.GetGameMode());
                });
            });
        }
        else
        {
            // The mode is read before the deferral, so a mode change while waiting does not affect
            // this join.
            GameModeType gameMode = GameModeProvider.GetGameMode();
            _runWhileLoadingIsFinished(delegate
            {
                clientToHub.Multiplayer.ListRooms(gameId, null, 0, 0, delegate (RoomInfo[] rooms)
                {
                    RoomInfo roomInfo = _findSpecificRoom(rooms, gameMode);

                    if (roomInfo == null)
                    {
                        // A null room id tells the caller no matching open room was found; a
                        // listing error below reports the same way.
                        OnRoomFound(null, gameMode);
                        return;
                    }

                    GameModeType roomGameMode = _convertStringToGameMode(roomInfo);
                    OnRoomFound(roomInfo.Id, roomGameMode);
                }, delegate (PlayerIOError error)
                {
                    OnRoomFound(null, gameMode);
                });
            });
        }
    }
}
