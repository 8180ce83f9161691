using System;
using System.Collections.Generic;
using System.IO;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Fetches a match result using operation code 69 and parses the hashtable the server returns.
/// </summary>
internal sealed class ProfileFetchRequest2 : ServiceRequestBase2<MatchResult>, IAnswerOnComplete<MatchResult>, IRequestTask2, IServiceRequest, IAbstractTask, ITask
{
	private Action<bool> _onComplete;

	public ProfileFetchRequest2() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700085377), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 69;
	}

	/// <summary>
	/// Listeners accumulate. Each one is invoked with true once a response has been parsed.
	/// </summary>
	public IAbstractTask OnComplete(Action<bool> action)
	{
		_onComplete += action;
		return this;
	}

	public bool isDone { get; private set; }

	public float progress { get; private set; }

	public IServiceRequest SetAnswer(IServiceAnswer<MatchResult> serviceAnswer)
	{
		this.serviceAnswer = serviceAnswer;
		return this;
	}

	protected override OperationRequest BuildOperationRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = GetOperationCode()
		};
	}

	protected override MatchResult ParseResponse(OperationResponse response)
	{
		// Marked done before parsing, so a parse exception still leaves isDone set to true.
		isDone = true;
		progress = 1f;
		// All result fields are read from the hashtable stored under parameter key 78. A missing
		// key throws.
		Hashtable parameters = (Hashtable)response.Parameters[(byte)78];
		ResultType result = (ResultType)Convert.ToInt32(parameters[ResourceStrings.Lookup(-700085412)]);
		uint rank = Convert.ToUInt32(parameters[ResourceStrings.Lookup(-700085439)]);
		bool isVictory = Convert.ToBoolean(parameters[ResourceStrings.Lookup(-700087110)]);
		uint kills = Convert.ToUInt32(parameters[ResourceStrings.Lookup(-700087123)]);
		uint deaths = Convert.ToUInt32(parameters[ResourceStrings.Lookup(-700087163)]);
		uint assists = Convert.ToUInt32(parameters[ResourceStrings.Lookup(-700087042)]);
		uint damageDealt = Convert.ToUInt32(parameters[ResourceStrings.Lookup(-700087058)]);
		uint damageTaken = Convert.ToUInt32(parameters[ResourceStrings.Lookup(-700087078)]);
		uint experience = Convert.ToUInt32(parameters[ResourceStrings.Lookup(-700087094)]);
		uint credits = Convert.ToUInt32(parameters[ResourceStrings.Lookup(-700087240)]);
		uint bonus = Convert.ToUInt32(parameters[ResourceStrings.Lookup(-700087279)]);
		uint tier = Convert.ToUInt32(parameters[ResourceStrings.Lookup(-700087283)]);
		uint level = Convert.ToUInt32(parameters[ResourceStrings.Lookup(-700087175)]);
		float ratio = Convert.ToSingle(parameters[ResourceStrings.Lookup(-700076139)]);
		uint mastery = Convert.ToUInt32(parameters[ResourceStrings.Lookup(-700087216)]);
		bool isRanked = Convert.ToBoolean(parameters[ResourceStrings.Lookup(-700087228)]);
		uint position = Convert.ToUInt32(parameters[ResourceStrings.Lookup(-700086860)]);
		GameModeType gameMode = (GameModeType)Convert.ToInt32(parameters[ResourceStrings.Lookup(-700070379)]);
		string[] names = (string[])parameters[ResourceStrings.Lookup(-700086872)];
		// A null names array makes this List constructor throw.
		List<string> playerNames = new List<string>(names);
		byte[] teamData = (byte[])parameters[ResourceStrings.Lookup(-700086897)];
		List<IdAndNames> teams = ParseIdAndNames(teamData);
		uint duration = Convert.ToUInt32(parameters[ResourceStrings.Lookup(-700086791)]);
		uint premium = Convert.ToUInt32(parameters[ResourceStrings.Lookup(-700076399)]);
		MatchResult matchResult = new MatchResult(result, rank, isVictory, kills, deaths, assists, damageDealt, damageTaken, experience, credits, bonus, tier, level, ratio, mastery, isRanked, playerNames, teams, duration, premium, position, gameMode);
		// Listeners run before the result is returned to the caller.
		if (_onComplete != null)
		{
			_onComplete(true);
		}
		return matchResult;
	}

	private List<IdAndNames> ParseIdAndNames(byte[] data)
	{
		List<IdAndNames> entries = new List<IdAndNames>();
		using (MemoryStream stream = new MemoryStream(data))
		{
			using (BinaryReader reader = new BinaryReader(stream))
			{
				// Layout: an int32 count, then for each entry a uint32 id, a uint32 name count and
				// that many length-prefixed strings. Truncated data throws EndOfStreamException.
				int count = reader.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					uint id = reader.ReadUInt32();
					uint nameCount = reader.ReadUInt32();
					List<string> names = new List<string>();
					for (int j = 0; j < nameCount; j++)
					{
						names.Add(reader.ReadString());
					}
					entries.Add(new IdAndNames(id, names));
				}
			}
		}
		return entries;
	}
}
