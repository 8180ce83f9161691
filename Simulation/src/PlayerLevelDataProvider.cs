using System;
using System.Collections.Generic;
using Fabric.Data;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class PlayerLevelDataProvider : IDependencyAware, IPlayerLevelData
{
    /// <summary>
    /// Seeding with a no-op lets the load callback fire even when no listener has been added.
    /// </summary>
    public PlayerLevelDataProvider()
    {
        this.onLevelDataLoaded = (Action<List<LevelUpData>>)Delegate.Combine(this.onLevelDataLoaded, new Action<List<LevelUpData>>(IgnoreLevelData));
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        // Clearing first makes OnLevelDataLoaded queue callbacks until the request answers.
        this.levelData = null;
        (this.RequestFactory.Create<LevelUpRequest>().SetAnswer(new ServiceAnswer<List<LevelUpData>>(delegate(List<LevelUpData> data)
        {
            this.levelData = data;
            this.onLevelDataLoaded(this.levelData);
        }, delegate(ServiceBehaviour behaviour)
        {
            this.OnLoadFailed(behaviour);
        }))).Execute();
    }

    [Inject]
    public IServiceRequestFactory RequestFactory
    {
        private get
        {
            return this.requestFactory;
        }
        set
        {
            this.requestFactory = value;
        }
    }

    public void OnLevelDataLoaded(Action<List<LevelUpData>> callback)
    {
        // Once the data has loaded, callbacks run at once. Callbacks added after that are never
        // queued.
        if (this.levelData != null)
        {
            callback(this.levelData);
        }
        else
        {
            this.onLevelDataLoaded = (Action<List<LevelUpData>>)Delegate.Combine(this.onLevelDataLoaded, callback);
        }
    }

    private void OnLoadFailed(ServiceBehaviour behaviour)
    {
        ErrorWindow.ShowStandardErrorWindow(behaviour);
    }

    private static void IgnoreLevelData(List<LevelUpData> data)
    {
    }

    private Action<List<LevelUpData>> onLevelDataLoaded;

    private List<LevelUpData> levelData;

    private IServiceRequestFactory requestFactory;
}
