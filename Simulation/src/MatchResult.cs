using System.Collections.Generic;

/// <summary>
/// Snapshot of one match's outcome and room settings; the full constructor keeps the lists it is
/// given without copying them.
/// </summary>
internal sealed class MatchResult
{
	ResultType _result;
	uint _playerCount;
	bool _isPrivate;
	bool _isLocked;
	uint _roomCapacity;
	uint _minPlayers;
	uint _maxPlayers;
	uint _level;
	uint _rank;
	uint _experience;
	uint _gold;
	uint _kills;
	uint _deaths;
	uint _assists;
	uint _wins;
	uint _losses;
	float _ratio;
	uint _timeLimit;
	uint _scoreLimit;
	uint _roundCount;
	List<string> _playerNames;
	List<IdAndNames> _players;
	uint _startTime;
	uint _endTime;
	uint _duration;
	GameModeType _gameMode;

	/// <summary>
	/// The default result leaves the enum fields, the player count and the times at their zero
	/// values, and starts with empty name and player lists.
	/// </summary>
	public MatchResult()
	{
		_roomCapacity = 0u;
		_minPlayers = 0u;
		_maxPlayers = 0u;
		_level = 0u;
		_rank = 0u;
		_experience = 0u;
		_kills = 0u;
		_deaths = 0u;
		_assists = 0u;
		_wins = 0u;
		_losses = 0u;
		_timeLimit = 0u;
		_scoreLimit = 0u;
		_ratio = 0f;
		_gold = 0u;
		_roundCount = 0u;
		_isLocked = false;
		_playerNames = new List<string>();
		_players = new List<IdAndNames>();
	}

	/// <summary>
	/// Kills, deaths, assists and round count are not parameters, so they stay 0 here.
	/// </summary>
	public MatchResult(ResultType result, uint playerCount, bool isPrivate, uint roomCapacity, uint minPlayers, uint maxPlayers,
		uint experience, uint wins, uint level, uint rank, uint timeLimit, uint scoreLimit, uint losses, float ratio, uint gold,
		bool isLocked, List<string> playerNames, List<IdAndNames> players, uint endTime, uint startTime, uint duration,
		GameModeType gameMode)
	{
		_result = result;
		_playerCount = playerCount;
		_isPrivate = isPrivate;
		_isLocked = isLocked;
		_roomCapacity = roomCapacity;
		_minPlayers = minPlayers;
		_maxPlayers = maxPlayers;
		_experience = experience;
		_wins = wins;
		_level = level;
		_rank = rank;
		_timeLimit = timeLimit;
		_scoreLimit = scoreLimit;
		_losses = losses;
		_ratio = ratio;
		_gold = gold;
		// A null list passed in stays null, and the getters then return null.
		_playerNames = playerNames;
		_players = players;
		_endTime = endTime;
		_startTime = startTime;
		_duration = duration;
		_gameMode = gameMode;
	}

	public ResultType GetResult()
	{
		return _result;
	}

	public uint GetPlayerCount()
	{
		return _playerCount;
	}

	public bool GetIsPrivate()
	{
		return _isPrivate;
	}

	public bool GetIsLocked()
	{
		return _isLocked;
	}

	public uint GetRoomCapacity()
	{
		return _roomCapacity;
	}

	public uint GetMinPlayers()
	{
		return _minPlayers;
	}

	public uint GetMaxPlayers()
	{
		return _maxPlayers;
	}

	public uint GetLevel()
	{
		return _level;
	}

	public uint GetRank()
	{
		return _rank;
	}

	public uint GetExperience()
	{
		return _experience;
	}

	public uint GetGold()
	{
		return _gold;
	}

	public uint GetKills()
	{
		return _kills;
	}

	public uint GetDeaths()
	{
		return _deaths;
	}

	public uint GetAssists()
	{
		return _assists;
	}

	public uint GetWins()
	{
		return _wins;
	}

	public uint GetLosses()
	{
		return _losses;
	}

	public float GetRatio()
	{
		return _ratio;
	}

	public uint GetTimeLimit()
	{
		return _timeLimit;
	}

	public uint GetScoreLimit()
	{
		return _scoreLimit;
	}

	public uint GetRoundCount()
	{
		return _roundCount;
	}

	public List<string> GetPlayerNames()
	{
		return _playerNames;
	}

	public List<IdAndNames> GetPlayers()
	{
		return _players;
	}

	public uint GetStartTime()
	{
		return _startTime;
	}

	public uint GetEndTime()
	{
		return _endTime;
	}

	public uint GetDuration()
	{
		return _duration;
	}

	public GameModeType GetGameMode()
	{
		return _gameMode;
	}

	/// <summary>
	/// Sums GetId over the players, returning 0 for a null or empty list; uint addition wraps on
	/// overflow.
	/// </summary>
	public uint TotalPlayerScore()
	{
		uint total = 0u;
		if (GetPlayers() != null)
		{
			for (int i = 0; i < GetPlayers().Count; i++)
			{
				total += GetPlayers()[i].GetId();
			}
		}
		return total;
	}

	/// <summary>
	/// Returns the same value as GetPlayerCount.
	/// </summary>
	public uint GetPlayerCountOrZero()
	{
		return GetPlayerCount();
	}
}
