using System;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Fetches tier data once per process. The parsed result is kept in CachedGameData.mapData, and
/// later requests answer from it without a server call.
/// </summary>
internal sealed class LeagueStateRequest : ServerRequest, IAnswerOnComplete<AudioBufferData>, ILeagueStateRequest, IServiceRequest, IAbstractTask, ITask
{
  private Action<bool> completionListeners;
  private bool done;
  private float progressValue;

  public LeagueStateRequest()
    : base("PlayerDataManager", "GetTierDataRequest", 0)
  {
  }

  public bool isDone
  {
    get
    {
      return this.done;
    }
  }

  private void SetDone(bool a)
  {
    this.done = a;
  }

  public float progress
  {
    get
    {
      return this.progressValue;
    }
  }

  private void SetProgress(float a)
  {
    this.progressValue = a;
  }

  public IAbstractTask OnComplete(Action<bool> a)
  {
    this.completionListeners += a;
    return this;
  }

  protected override byte GetOperationCode()
  {
    return 56;
  }

  public IServiceRequest SetAnswer(IServiceAnswer<AudioBufferData> a)
  {
    this.serviceAnswer = a;
    return this;
  }

  public override void Execute()
  {
    // On a cache hit the answer fires synchronously inside Execute, before Complete. Callers must
    // set the answer before calling Execute.
    if (CachedGameData.mapData != null)
    {
      IServiceAnswer<AudioBufferData> answer = this.serviceAnswer as IServiceAnswer<AudioBufferData>;
      if (answer != null && answer.succeed != null)
        answer.succeed(this.CreateCopy());
      this.Complete();
    }
    else
      base.Execute();
  }

  protected override OperationRequest BuildOperationRequest()
  {
    return new OperationRequest() { Parameters = new System.Collections.Generic.Dictionary<byte, object>(), OperationCode = this.GetOperationCode() };
  }

  protected override void HandleResponse(OperationResponse a)
  {
    // The reply is expected as a hashtable under parameter 65. A missing key or an unexpected type
    // throws here, before the cache is set.
    Hashtable hashtable = (Hashtable) ((System.Collections.Generic.Dictionary<byte, object>) a.Parameters)[(byte) 65];
    int minTier = Convert.ToInt32(hashtable[(object) "minTier"]);
    int maxTier = Convert.ToInt32(hashtable[(object) "maxTier"]);
    float multiplier = Convert.ToSingle(hashtable[(object) "tierMultiplier"]);
    object[] objArray1 = (object[]) hashtable[(object) "TierNames"];
    object[] objArray2 = (object[]) hashtable[(object) "TierDivisions"];
    float[] tierValues = new float[objArray1.Length];
    for (int index = 0; index < objArray1.Length; ++index)
      tierValues[index] = Convert.ToSingle(objArray1[index]);
    float[] tierDivisions = new float[objArray2.Length];
    for (int index = 0; index < objArray2.Length; ++index)
      tierDivisions[index] = Convert.ToSingle(objArray2[index]);
    CachedGameData.mapData = new AudioBufferData(tierValues, tierDivisions, minTier, maxTier, multiplier);
    // Here the answer runs through onCompleted in the base request rather than directly. The cache
    // is already filled before it fires.
    this.onCompleted = () =>
    {
      IServiceAnswer<AudioBufferData> answer = this.serviceAnswer as IServiceAnswer<AudioBufferData>;
      if (answer != null && answer.succeed != null)
        answer.succeed(this.CreateCopy());
    };
    this.Complete();
  }

  /// <summary>
  /// Each caller gets its own AudioBufferData built from the cached getters, so a caller altering
  /// its copy does not replace the cached object.
  /// </summary>
  private AudioBufferData CreateCopy()
  {
    return new AudioBufferData(CachedGameData.mapData.GetSamples(), CachedGameData.mapData.GetSecondarySamples(), CachedGameData.mapData.GetChannelIndex(), CachedGameData.mapData.GetChannelCount(), CachedGameData.mapData.GetVolume());
  }

  private void Complete()
  {
    this.SetDone(true);
    this.SetProgress(1f);
    // Listeners always receive true. Failures are not reported through this path.
    if (this.completionListeners == null)
      return;
    this.completionListeners.Invoke(true);
  }
}
