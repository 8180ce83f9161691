/*
 * Requests per-subcategory weapon statistics from the server with a Photon operation of code 47
 * and no parameters. When CachedGameData already holds the stats, it answers from that cache
 * instead. On a cache hit, Execute hands the cached dictionary to the stored answer's succeed
 * callback and completes the task itself, with done set, progress 1 and onComplete fired with
 * true. On a miss it runs the base request path; HandleResponse fills the cache from the server's
 * table and hands it to succeed once the response is handled. ParseWeaponStats turns one Hashtable
 * of stat fields into a WeaponStatsData, reading each field by a looked-up key.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class WeaponStatsRequest : ServerRequest, IAnswerOnComplete<Dictionary<WeaponSubCategory, WeaponStatsData>>, WeaponStatsRequest2, IServiceRequest, IAbstractTask, ITask
{
	public WeaponStatsRequest()
		: base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700086523), (int)(3))
	{
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	private void AddOnComplete(Action<bool> a)
	{
		onComplete += a;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	private void RemoveOnComplete(Action<bool> a)
	{
		onComplete -= a;
	}

	public bool isDone
	{
		get
		{
			return doneUpdate;
		}
	}

	private void SetIsDone(bool a)
	{
		doneUpdate = a;
	}

	public float progress
	{
		get
		{
			return _progress;
		}
	}

	private void SetProgress(float a)
	{
		_progress = a;
	}

	public IAbstractTask OnComplete(Action<bool> a)
	{
		onComplete += (Action<bool>)(a);
		return (IAbstractTask)(this);
	}

	/// <summary>
	/// The answer is kept in the inherited field serviceAnswer; Execute later reads it back and casts it to
	/// the typed answer.
	/// </summary>
	public IServiceRequest SetAnswer(IServiceAnswer<Dictionary<WeaponSubCategory, WeaponStatsData>> answer)
	{
		serviceAnswer = answer;
		return (IServiceRequest)(this);
	}

	protected override byte GetOperationCode()
	{
		return (byte)(47);
	}

	protected override OperationRequest BuildOperationRequest()
	{
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		return (OperationRequest)(new OperationRequest
		{
			Parameters = (Dictionary<byte, object>)parameters,
			OperationCode = (byte)GetOperationCode()
		});
	}

	public override void Execute()
	{
		// Only a null cache triggers a server request; any non-null dictionary, even an empty one,
		// is returned as is.
		if (CachedGameData.weaponStats == null)
		{
			base.Execute();
		}
		else
		{
			// The as cast gives null if the stored answer has another type. With no answer or no
			// succeed callback, the cached data is not delivered, but the task still completes.
			IServiceAnswer<Dictionary<WeaponSubCategory, WeaponStatsData>> answer = serviceAnswer as IServiceAnswer<Dictionary<WeaponSubCategory, WeaponStatsData>>;
			if (answer != null && answer.succeed != null)
				answer.succeed((Dictionary<WeaponSubCategory, WeaponStatsData>)(CachedGameData.weaponStats));
			// On the cache path the task finishes before Execute returns, so callbacks added after
			// Execute are not called for this run.
			Complete();
		}
	}

	/// <summary>
	/// The table's keys are sub-categories packed as the weapon order packs them: the category times
	/// WEAPON_ORDER_MULTIPLIER plus the size, so "10000300" is the medium laser.
	/// </summary>
	protected override void HandleResponse(OperationResponse response)
	{
		Dictionary<WeaponSubCategory, WeaponStatsData> stats = new Dictionary<WeaponSubCategory, WeaponStatsData>();
		foreach (KeyValuePair<string, Hashtable> entry in (Dictionary<string, Hashtable>)response.Parameters[(byte)1])
		{
			int packed = Convert.ToInt32(entry.Key);
			stats.Add(new WeaponSubCategory((WeaponCategory)(packed / WeaponOrder.WEAPON_ORDER_MULTIPLIER), (WeaponSize)(packed % WeaponOrder.WEAPON_ORDER_MULTIPLIER)), ParseWeaponStats(entry.Value));
		}
		CachedGameData.weaponStats = stats;
		onCompleted = () =>
		{
			IServiceAnswer<Dictionary<WeaponSubCategory, WeaponStatsData>> answer = serviceAnswer as IServiceAnswer<Dictionary<WeaponSubCategory, WeaponStatsData>>;
			if (answer != null && answer.succeed != null)
				answer.succeed((Dictionary<WeaponSubCategory, WeaponStatsData>)(CachedGameData.weaponStats));
		};
		Complete();
	}

	private void Complete()
	{
		SetIsDone((bool)(true));
		SetProgress((float)(1f));
		if (this.onComplete != null)
			this.onComplete((bool)(true));
	}

	/// <summary>
	/// The 52 arguments follow the fixed order of WeaponStatsData's constructor: the 1st and 31st
	/// are ints, the 36th is a float array, and the rest are floats. A missing key never fails; it
	/// only gives zero, or an empty array, for that field.
	/// </summary>
	private WeaponStatsData ParseWeaponStats(Hashtable data)
	{
		return new WeaponStatsData(
			ReadInt(data, -700086425),
			ReadFloat(data, -700086447),
			ReadFloat(data, -700088130),
			ReadFloat(data, -700088171),
			ReadFloat(data, -700088184),
			ReadFloat(data, -700088096),
			ReadFloat(data, -700088102),
			ReadFloat(data, -700088268),
			ReadFloat(data, -700088287),
			ReadFloat(data, -700088314),
			ReadFloat(data, -700088218),
			ReadFloat(data, -700088250),
			ReadFloat(data, -700087879),
			ReadFloat(data, -700087929),
			ReadFloat(data, -700087839),
			ReadFloat(data, -700087864),
			ReadFloat(data, -700088043),
			ReadFloat(data, -700087940),
			ReadFloat(data, -700087976),
			ReadFloat(data, -700087645),
			ReadFloat(data, -700087667),
			ReadFloat(data, -700087570),
			ReadFloat(data, -700087610),
			ReadFloat(data, -700087755),
			ReadFloat(data, -700087774),
			ReadFloat(data, -700087801),
			ReadFloat(data, -700087705),
			ReadFloat(data, -700087703),
			ReadFloat(data, -700087717),
			ReadFloat(data, -700087735),
			ReadInt(data, -700087388),
			ReadFloat(data, -700087418),
			ReadFloat(data, -700087299),
			ReadFloat(data, -700087329),
			ReadFloat(data, -700087503),
			ReadFloatArray(data, -700087532),
			ReadFloat(data, -700087538),
			ReadFloat(data, -700087427),
			ReadFloat(data, -700087444),
			ReadFloat(data, -700087457),
			ReadFloat(data, -700087479),
			ReadFloat(data, -700080990),
			ReadFloat(data, -700080995),
			ReadFloat(data, -700080912),
			ReadFloat(data, -700080937),
			ReadFloat(data, -700080955),
			ReadFloat(data, -700081090),
			ReadFloat(data, -700081107),
			ReadFloat(data, -700081126),
			ReadFloat(data, -700081144),
			ReadFloat(data, -700081053),
			ReadFloat(data, -700081063));
	}

	/// <summary>
	/// Convert.ToInt32 accepts any convertible value and rounds to even, so a stored 2.5 becomes 2
	/// and 3.5 becomes 4. A key present with a null value gives 0.
	/// </summary>
	private static int ReadInt(Hashtable data, int keyId)
	{
		string key = ResourceStrings.Lookup(keyId);
		if (data.ContainsKey((object)key))
			return Convert.ToInt32((object)(data[(object)key]));
		return 0;
	}

	/// <summary>
	/// Values pass through double first, so a stored int 3 becomes 3f. A key present with a null
	/// value gives 0.
	/// </summary>
	private static float ReadFloat(Hashtable data, int keyId)
	{
		string key = ResourceStrings.Lookup(keyId);
		if (data.ContainsKey((object)key))
			return (float)(Convert.ToDouble((object)(data[(object)key])));
		return 0f;
	}

	/// <summary>
	/// Unlike the scalar readers, the stored value is cast directly and must already be a float
	/// array. A missing key gives a new empty array rather than null.
	/// </summary>
	private static float[] ReadFloatArray(Hashtable data, int keyId)
	{
		string key = ResourceStrings.Lookup(keyId);
		if (data.ContainsKey((object)key))
			return (float[])data[(object)key];
		return new float[0];
	}

	private Action<bool> onComplete;

	private bool doneUpdate;

	private float _progress;
}
