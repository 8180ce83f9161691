/*
 * Requests the weapon stats table from the server and stores the converted result in
 * CachedGameData, so later executions answer from that cache without a server round trip. Both the
 * cached path and the server path mark the request done, give the answer a copy of the cached
 * dictionary and raise the completion listeners added through OnComplete. ClearResult empties the
 * cache, so the next Execute goes to the server again.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class CubeDataRequest : ServerRequest, IAnswerOnComplete<Dictionary<CubeTypeID, WeaponStats>>, ICubeDataRequest
{
  public CubeDataRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700084650), 3)
  {
  }

  event Action<bool> onComplete;

  public bool isDone { get; private set; }

  public float progress { get; private set; }

  public IServiceRequest SetAnswer(IServiceAnswer<Dictionary<CubeTypeID, WeaponStats>> answer)
  {
    serviceAnswer = answer;
    return this;
  }

  public IAbstractTask OnComplete(Action<bool> action)
  {
    onComplete += action;
    return this;
  }

  protected override byte GetOperationCode() => 2;

  protected override OperationRequest BuildOperationRequest()
  {
    return new OperationRequest
    {
      Parameters = new Dictionary<byte, object>(),
      OperationCode = GetOperationCode()
    };
  }

  public override void Execute()
  {
    if(CachedGameData.cubeStats != null)
    {
      var answer = serviceAnswer as IServiceAnswer<Dictionary<CubeTypeID, WeaponStats>>;

      isDone = true;
      progress = 1f;

      // Each caller gets its own copy of the dictionary, so changing it leaves the cache
      // untouched.
      if(answer?.succeed != null)
        answer.succeed(new Dictionary<CubeTypeID, WeaponStats>(CachedGameData.cubeStats));

      onComplete?.Invoke(true);
    }
    else
      base.Execute();
  }

  public void ClearResult()
  {
    CachedGameData.cubeStats = null;
  }

  protected override void HandleResponse(OperationResponse operationResponse)
  {
    var answer = serviceAnswer as IServiceAnswer<Dictionary<CubeTypeID, WeaponStats>>;

    CachedGameData.cubeStats = CubeStatsFactory.ConvertStatsTable((Dictionary<string, Hashtable>)operationResponse.Parameters[1]);

    isDone = true;
    progress = 1f;
    // Unlike the cached path, this path does not call the answer here; it stores the callback in
    // onCompleted.
    onCompleted = () =>
    {
      if(answer?.succeed != null)
        answer.succeed(new Dictionary<CubeTypeID, WeaponStats>(CachedGameData.cubeStats));
    };

    onComplete?.Invoke(true);
  }
}
