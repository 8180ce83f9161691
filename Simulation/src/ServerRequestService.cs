using System;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// Loads a garage slot's vehicle in steps: fetch the slot snapshot, download its colour data, then
/// build the machine on the cube inventory's callback.
/// </summary>
internal sealed class ServerRequestService
{
    private ICubeWorldInteractions cubeWorldInteractions;
    private CubeInventory cubeInventory;
    private IServiceRequestFactory requestFactory;
    private CubeCatalog cubeCatalog;
    private CubeLoader cubeLoader;
    private CubeMeshBatcher cubeMeshBatcher;
    private PaletteSelectionController paletteSelection;
    private CubeVisibilityService cubeVisibility;

    [Inject]
    internal ICubeWorldInteractions PlayerData
    {
        private get { return cubeWorldInteractions; }
        set { cubeWorldInteractions = value; }
    }

    [Inject]
    internal CubeInventory MainThreadDispatcher
    {
        private get { return cubeInventory; }
        set { cubeInventory = value; }
    }

    [Inject]
    internal IServiceRequestFactory ServiceRequestFactory
    {
        private get { return requestFactory; }
        set { requestFactory = value; }
    }

    [Inject]
    internal CubeCatalog InventoryService
    {
        private get { return cubeCatalog; }
        set { cubeCatalog = value; }
    }

    [Inject]
    internal CubeLoader AssetStorage
    {
        private get { return cubeLoader; }
        set { cubeLoader = value; }
    }

    [Inject]
    internal CubeMeshBatcher LocalSettings
    {
        private get { return cubeMeshBatcher; }
        set { cubeMeshBatcher = value; }
    }

    [Inject]
    internal PaletteSelectionController NetworkService
    {
        private get { return paletteSelection; }
        set { paletteSelection = value; }
    }

    [Inject]
    internal CubeVisibilityService AnalyticsService
    {
        private get { return cubeVisibility; }
        set { cubeVisibility = value; }
    }

    /// <summary>
    /// Errors from both the slot request and the colour download go to the caller's onError.
    /// </summary>
    public void RequestUserData(uint slotId, Action onComplete, Action<ServiceBehaviour> onError)
    {
        ProfileContext context = new ProfileContext();
        context.slot = slotId;
        context.onComplete = onComplete;
        context.onError = onError;
        context.owner = this;
        IServiceRequest request = ServiceRequestFactory.Create<GarageSlotGet>()
            .SetAnswer(new ServiceAnswer<GarageSlotSnapshot>(context.Request, context.onError));
        request.Execute();
    }

    /// <summary>
    /// Unlike RequestUserData, failures at every step open the standard error window and the caller
    /// receives no error callback.
    /// </summary>
    public void RequestCatalogItem(uint slotId, Action onComplete)
    {
        CatalogContext context = new CatalogContext();
        context.slot = slotId;
        context.onComplete = onComplete;
        context.owner = this;
        IServiceRequest request = ServiceRequestFactory.Create<IPhotonOperation2, GarageSlotRequestData>(new GarageSlotRequestData(context.slot, true))
            .SetAnswer(new ServiceAnswer<GarageSlotSnapshot>(context.RequestWithSlot, OnRequestFailed));
        request.Execute();
    }

    private void RequestCompressedRobot(GarageSlotSnapshot snapshot, string assetName, uint slotId, Action onComplete, Action<ServiceBehaviour> onError)
    {
        DownloadContext context = new DownloadContext();
        context.data = snapshot;
        context.onComplete = onComplete;
        context.slotId = slotId;
        context.onError = onError;
        context.owner = this;
        // The slot id is passed as the version of the AssetVersion sent with the request.
        CompressRobotRequest request = ServiceRequestFactory.Create<CompressRobotRequest, AssetVersion>(new AssetVersion(assetName, context.slotId));
        request.SetAnswer(new ServiceAnswer<byte[]>(context.OnTextureDownloaded, context.OnDownloadFailed));
        request.Execute();
    }

    private void BuildMachine(GarageSlotSnapshot snapshot, Action onComplete, uint slotId)
    {
        StoreContext context = new StoreContext();
        context.data = snapshot;
        context.onComplete = onComplete;
        context.slotId = slotId;
        context.owner = this;
        // Building happens inside the callback that StoreContext.StoreData registers, not directly
        // here.
        MainThreadDispatcher.AddChangedListener(context.StoreData);
    }

    private void OnRequestFailed(ServiceBehaviour behaviour)
    {
        ErrorWindow.ShowStandardErrorWindow(behaviour);
    }

    private sealed class StoreContext
    {
        internal GarageSlotSnapshot data;
        internal Action onComplete;
        internal uint slotId;
        internal ServerRequestService owner;

        /// <summary>
        /// Resets the model before cubes are cleared and loading starts; exceptions are logged and
        /// onComplete is then never called.
        /// </summary>
        internal void StoreData()
        {
            try
            {
                owner.PlayerData.SetMachineModel(data.RobotData);
                owner.PlayerData.ClearCubes();
                owner.AssetStorage.StartLoadingMachine(data.RobotData, onComplete, slotId);
            }
            catch (Exception exception)
            {
                Utility.Console.LogException(exception);
            }
        }
    }

    private sealed class ProfileContext
    {
        internal uint slot;
        internal Action onComplete;
        internal Action<ServiceBehaviour> onError;
        internal ServerRequestService owner;

        internal void Request(GarageSlotSnapshot snapshot)
        {
            owner.RequestCompressedRobot(snapshot, ServiceLocator.GetInstance().GetUserName(), slot, onComplete, onError);
        }
    }

    private sealed class CatalogContext
    {
        internal uint slot;
        internal Action onComplete;
        internal ServerRequestService owner;

        internal void RequestWithSlot(GarageSlotSnapshot snapshot)
        {
            owner.RequestCompressedRobot(snapshot, ServiceLocator.GetInstance().GetUserName(), slot, onComplete, owner.OnRequestFailed);
        }
    }

    private sealed class DownloadContext
    {
        internal GarageSlotSnapshot data;
        internal Action onComplete;
        internal uint slotId;
        internal Action<ServiceBehaviour> onError;
        internal ServerRequestService owner;

        /// <summary>
        /// Colour data has to be attached to the snapshot before the machine is built from it.
        /// </summary>
        internal void OnTextureDownloaded(byte[] colorData)
        {
            data.RobotData.SetColorData(colorData);
            owner.BuildMachine(data, onComplete, slotId);
        }

        internal void OnDownloadFailed(ServiceBehaviour behaviour)
        {
            onError(behaviour);
        }
    }
}
