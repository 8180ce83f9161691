/*
 * Loads fusion tower upgrade data once its request factory has been injected, and serves that data
 * afterwards; the data stays null until the request's answer callback stores it.
 */
using Svelto.ServiceLayer;
using Svelto.IoC;

internal sealed class FusionTowersService : IDependencyAware
{
  private FusionTowersData towersData;

  private IServiceRequestFactory requestFactory;

  void IDependencyAware.OnDependenciesInjected ()
  {
    this.LoadTowersData();
  }

  [Inject]
  internal IServiceRequestFactory ServiceRequestFactory {
    private get
    {
      return this.requestFactory;
    }
    set
    {
      this.requestFactory = value;
    }
  }

  internal FusionTowersUpgradeData GetUpgrade (uint id)
  {
    // Valid only after the answer has arrived; before that, towersData is null.
    return this.towersData.upgradeData[id];
  }

  internal FusionTowersData GetTowersData ()
  {
    return this.towersData;
  }

  private void LoadTowersData ()
  {
    ILoadFusionTowerUpgradeDataRequest request = this.ServiceRequestFactory.Create<ILoadFusionTowerUpgradeDataRequest>();
    // The answer only stores the data; no error handler is passed.
    ServiceAnswer<FusionTowersData> answer = new ServiceAnswer<FusionTowersData>(delegate(FusionTowersData data)
    {
      this.towersData = data;
    }
    );
    request.SetAnswer(answer);
    request.Execute();
  }
}
