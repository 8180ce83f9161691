using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;
using Svelto.DataStructures;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Requests every garage slot with its dependency data and rebuilds CachedGameData.garageSlots from
/// the reply.
/// </summary>
class GarageSlotsAndDependenciesRequest : ServiceRequestBase2<GarageSlotSet>, IAnswerOnComplete<GarageSlotSet>, GarageGetRequest
{

	public GarageSlotsAndDependenciesRequest() : 
			base(OnlinePlay.OperationName, OnlinePlay.GarageSlotsAndDependencies, 3)
	{
	}


	/// <summary>
	/// Formats an id as eight lowercase hex digits, zero padded, so 255 becomes "000000ff".
	/// </summary>
	public static string FormatSlotId(uint val)
	{
		return Convert.ToString(val, 16).PadLeft(8, '0');
	}

	private Action<bool> _onCompleteCallback;

	/// <summary>
	/// Callbacks accumulate, so calling this twice runs both handlers when parsing finishes.
	/// </summary>
	public IAbstractTask OnComplete(Action<bool> onComplete)
	{
		_onCompleteCallback += onComplete;

		return this;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	private void AddOnCompleteCallback(Action<bool> value)
	{
		_onCompleteCallback += value;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	private void RemoveOnCompleteCallback(Action<bool> value)
	{
		_onCompleteCallback -= value;
	}

	private bool _isDone;
	private float _progress;

	public bool isDone
	{
		get { return _isDone; }
		private set { _isDone = value; }
	}
	public float progress
	{
		get { return _progress; }
		private set { _progress = value; }
	}

	public IServiceRequest SetAnswer(IServiceAnswer<GarageSlotSet> serviceResponse)
	{
		serviceAnswer = serviceResponse;

		return this;
	}

	protected override byte GetOperationCode()
	{
		return 40;
	}

	/// <summary>
	/// The request carries no parameters; only the operation code is sent.
	/// </summary>
	protected override OperationRequest BuildOperationRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>
			{

			},
			OperationCode = GetOperationCode()
		};
	}

	/// <summary>
	/// Parsing also writes CachedGameData and fires the completion callbacks, so it has side
	/// effects beyond building the answer.
	/// </summary>
	protected override GarageSlotSet ParseResponse(OperationResponse operationResponse)
	{
		var answer = new GarageSlotSet();
		var newSlotDependencies = new List<GarageSlotDependency>();

		// A missing key or a value of another type throws here, before any cached data is touched.
		var slotDependencies = (Dictionary<int, Hashtable>)operationResponse.Parameters[(byte)44];

		int freeMaxCubes = Convert.ToInt32(operationResponse.Parameters[(byte)43]);

		// The same value from key 43 is stored both as the single cached item id and as the garage
		// version.
		CachedGameData.itemIds = new[] {(uint)freeMaxCubes};
		answer.GarageVersion = (uint)freeMaxCubes;
		// The cache is cleared first, so slots absent from this reply are dropped rather than
		// kept.
		CachedGameData.garageSlots.Clear();

		foreach (KeyValuePair<int, Hashtable> slotDependency in slotDependencies)
		{
			var slotDependencyHashTable = slotDependency.Value;
			var slotId = slotDependency.Key;
		
			var newSlotDependency = new GarageSlotDependency((uint)slotId);

			newSlotDependency.name = (string)slotDependencyHashTable["Name"];
			newSlotDependency.robotTier = (uint)Convert.ToInt32(slotDependencyHashTable["RobotTier"]);
			newSlotDependency.numberCubes = Convert.ToUInt32(slotDependencyHashTable["NumberCubes"]);
			newSlotDependency.canBeRewarded = Convert.ToBoolean(slotDependencyHashTable["CanBeRewarded"]);
			newSlotDependency.crfId = (uint)Convert.ToInt32(slotDependencyHashTable["CrfId"]);
			// A slot can be rated only when it has a nonzero CrfId and its blueprint has not
			// already been rated.
			newSlotDependency.canBeRated = newSlotDependency.crfId > 0 && !Convert.ToBoolean(slotDependencyHashTable["BlueprintIsBlueprintRated"]);
			var sunkcubes = (Dictionary<string, int>)slotDependencyHashTable["SunkCubes"];
			var cubesDictionary = new Dictionary<uint, uint>();
			foreach (var cube in sunkcubes)
			{
				// Cube keys arrive as hex strings and are parsed back to uint with base 16,
				// matching FormatSlotId.
				cubesDictionary[Convert.ToUInt32(cube.Key, 16)] = (uint) cube.Value;
			}
			newSlotDependency.sunkCubes = cubesDictionary;
			var movementCategories = (int[])slotDependencyHashTable["MovementCategories"];
			newSlotDependency.movementCategories = new FasterList<MovementCategory>();
			foreach (var movementCategory in movementCategories)
			{
				newSlotDependency.movementCategories.Add((MovementCategory)movementCategory);
			}
			var userIdHigh = (uint)Convert.ToInt64(slotDependencyHashTable["UniqueSlotIdHigh"]);
			var userIdLow = (uint)Convert.ToInt64(slotDependencyHashTable["UniqueSlotIdLow"]);
			newSlotDependency.uniqueSlotId = new UniqueSlotIdentifier(userIdHigh, userIdLow);
			newSlotDependency.remoteThumbnailVersionNumber = Convert.ToUInt32(slotDependencyHashTable["ThumbNailSchemaVersion"]);
			newSlotDependency.robotRanking = Convert.ToSingle(slotDependencyHashTable["RobotRanking"]);
			newSlotDependencies.Add(newSlotDependency);

			var newGarageSlotData = new GarageSlotData();
			// After the clear, an existing entry can only come from an earlier key in this same
			// reply that maps to the same garage slot.
			if (CachedGameData.garageSlots.ContainsKey(newSlotDependency.garageSlot))
			{
				newGarageSlotData = CachedGameData.garageSlots[newSlotDependency.garageSlot];
			}
			
			newGarageSlotData.name = newSlotDependency.name;
			newGarageSlotData.movementCategories = newSlotDependency.movementCategories;
			newGarageSlotData.uniqueId = newSlotDependency.uniqueSlotId;
			CachedGameData.garageSlots[newSlotDependency.garageSlot] = newGarageSlotData;
		}

		answer.GarageSlots = newSlotDependencies;
		isDone = true;
		progress = 1;

		// The callback runs with true only on a successful parse; an exception above skips it.
		if (_onCompleteCallback != null)
		{
			_onCompleteCallback(true);
		}

		return answer;
	}
}
