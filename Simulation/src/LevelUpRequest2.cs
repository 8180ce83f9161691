/*
 * Fetches per-level unlock data from the server and caches it in a shared static list, so later
 * executions answer without a server round trip. A cached run sets done and progress, then calls
 * the success answer and the completion handlers immediately. A server response is parsed with
 * levels in numeric order and cached; its success answer is stored in onCompleted, while the
 * completion handlers fire right away. ClearResult drops the cache, so the next Execute goes to
 * the server.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class LevelUpRequest2 : ServerRequest, IAnswerOnComplete<List<LevelUpData>>, LevelUpRequest, IServiceRequest, IAbstractTask, ITask
{
	private event Action<bool> onComplete;

	public bool isDone
	{
		get
		{
			return done;
		}
	}

	private bool done;
	private float progressValue;

	public float progress
	{
		get
		{
			return progressValue;
		}
	}

	public LevelUpRequest2() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700085825), 3)
	{
	}

	public IServiceRequest SetAnswer(IServiceAnswer<List<LevelUpData>> answer)
	{
		serviceAnswer = answer;
		return this;
	}

	public IAbstractTask OnComplete(Action<bool> handler)
	{
		onComplete += handler;
		return this;
	}

	protected override byte GetOperationCode()
	{
		return 3;
	}

	protected override OperationRequest BuildOperationRequest()
	{
		return new OperationRequest { Parameters = new Dictionary<byte, object>(), OperationCode = GetOperationCode() };
	}

	public override void Execute()
	{
		if (CachedGameData.levelUps != null)
		{
			var answerWithResponse = serviceAnswer as IServiceAnswer<List<LevelUpData>>;

			done = true;
			progressValue = 1.0f;

			if (answerWithResponse != null && answerWithResponse.succeed != null)
				answerWithResponse.succeed(new List<LevelUpData>(CachedGameData.levelUps));

			if (onComplete != null)
				onComplete(true);

			return;
		}

		base.Execute();

	}

	public void ClearResult()
	{
		CachedGameData.levelUps = null;
	}

	protected override void HandleResponse(OperationResponse response)
	{
		var answerWithResponse = serviceAnswer as IServiceAnswer<List<LevelUpData>>;

		var levelUpDataResponse = new List<LevelUpData>();
		var levelUpDataParams = (Dictionary<string, Hashtable>)response.Parameters[(byte)1];
		// Keys are ordered by their numeric value, so "10" comes after "9" rather than after "1".
		var sortedTimesPlayedByLevel = new SortedDictionary<string, Hashtable>(levelUpDataParams, new NumericKeyComparer());
		foreach (KeyValuePair<string, Hashtable> kvpSequenceLevelNbrPlayTime in sortedTimesPlayedByLevel)
		{ // for each sequence Level
			var levelNbr = Convert.ToUInt32(kvpSequenceLevelNbrPlayTime.Key);
			var timesPlayedData = kvpSequenceLevelNbrPlayTime.Value;

			var levelUpData = this.CreateLevelUpData(levelNbr, timesPlayedData);
			levelUpDataResponse.Add(levelUpData);
		}

		done = true;
		progressValue = 1.0f;

		CachedGameData.levelUps = new List<LevelUpData>(levelUpDataResponse);

		// The success answer is not called here; it is stored for onCompleted to run.
		onCompleted = () =>
		{
			if (answerWithResponse != null && answerWithResponse.succeed != null)
				answerWithResponse.succeed(new List<LevelUpData>(CachedGameData.levelUps));
		};

		if (onComplete != null)
			onComplete(true);
	}

	LevelUpData CreateLevelUpData(uint levelNumber, Hashtable keysAndValues)
	{
		// A missing key leaves its value at 0.
		uint cubesToUnlockNextLevel = 0;
		if (keysAndValues.ContainsKey(ResourceStrings.Lookup(-700085861)))
		{
			cubesToUnlockNextLevel = Convert.ToUInt32(keysAndValues[ResourceStrings.Lookup(-700085861)]);
		}

		uint levelHasBeenPreviouslyCompleted = 0;
		if (keysAndValues.ContainsKey(ResourceStrings.Lookup(-700085775)))
		{
			levelHasBeenPreviouslyCompleted = Convert.ToUInt32(keysAndValues[ResourceStrings.Lookup(-700085775)]);
		}

		return new LevelUpData(cubesToUnlockNextLevel, levelHasBeenPreviouslyCompleted);
	}

	private sealed class NumericKeyComparer : IComparer<string>
	{
		public int Compare(string x, string y)
		{
			Int32 xInt = Convert.ToInt32(x);
			Int32 yInt = Convert.ToInt32(y);
			return xInt - yInt;
		}
	}
}
