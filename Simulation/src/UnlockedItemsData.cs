using System;
using System.Collections.Generic;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// The ids of the player's unlocked cubes, tech tree nodes and special items, as the unlocked-list
/// request loads them; nodes unlocked during the session join the list at once. A handler added to the
/// load event once the list has loaded runs at once (the depot's layout adds its own each time it lays out).
/// </summary>
internal sealed class UnlockedItemsData : IUnlockedItemsData
{
    public event Action<uint[]> onNodesUnlocked = delegate { };

    public event Action onUnlockedItemsLoaded
    {
        add { if (_loaded) value(); else _onUnlockedItemsLoaded += value; }
        remove { _onUnlockedItemsLoaded -= value; }
    }

    [Inject]
    public IServiceRequestFactory RequestFactory { private get; set; }

    public void UnlockNodes(uint[] nodeIds)
    {
        for (int i = 0; i < nodeIds.Length; i++)
            _unlockedIds.Add(nodeIds[i]);

        onNodesUnlocked(nodeIds);
    }

    public IServiceRequest CreateLoadDataServiceRequest()
    {
        IListRequest request = RequestFactory.Create<IListRequest>();
        request.SetAnswer(new ServiceAnswer<List<uint>>(OnLoaded, OnLoadFailed));
        return request;
    }

    public bool IsCubeUnlocked(CubeTypeID cubeType)
    {
        return _unlockedIds.Contains(cubeType.ID);
    }

    public bool IsSpecialItemUnlocked(uint itemId)
    {
        return _unlockedIds.Contains(itemId);
    }

    public void Refresh(Action onRefreshed)
    {
        IListRequest request = RequestFactory.Create<IListRequest>();
        request.SetAnswer(new ServiceAnswer<List<uint>>(delegate(List<uint> ids)
        {
            OnLoaded(ids);
            onRefreshed();
        }, OnLoadFailed));
        // The list is cached after the first load; a refresh must ask the server again.
        request.ClearCache();
        request.Execute();
    }

    void OnLoaded(List<uint> ids)
    {
        _unlockedIds = new HashSet<uint>(ids);
        _loaded = true;
        _onUnlockedItemsLoaded();
    }

    void OnLoadFailed(ServiceBehaviour behaviour)
    {
        ErrorWindow.ShowStandardErrorWindow(behaviour);
    }

    HashSet<uint> _unlockedIds = new HashSet<uint>();
    bool _loaded;
    Action _onUnlockedItemsLoaded = delegate { };
}
