using Mothership;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// Adds a garage slot from the garage view's buttons: Purchase asks for confirmation, Confirm has
/// the server add the slot and puts it into the garage, Cancel closes the dialog. A slot below the
/// server's slot limit is free; at the limit nothing is offered.
/// </summary>
internal sealed class GaragePurchaseHandler
{
    [Inject]
    internal GarageController Garage { private get; set; }

    [Inject]
    internal IServiceRequestFactory RequestFactory { private get; set; }

    public GaragePurchaseHandler(GarageView garageView, IContainer container)
    {
        _garageView = garageView;
        _garageView.garagePurchase = this;
        container.Inject(this);
    }

    public void ShowConfirmation()
    {
        if (Garage.GetSlotCount() >= Garage.GetServerSlotLimit())
            return;

        _garageView.ShowConfirmationDialog(0);
    }

    public void ConfirmPurchase()
    {
        _garageView.CloseConfirmationDialog();
        Garage.PushOpenRequest();

        IGetGarageSlotRequest request = RequestFactory.Create<IGetGarageSlotRequest>();
        request.SetAnswer(new ServiceAnswer<GameConstant>(OnSlotAdded, delegate(ServiceBehaviour behaviour)
        {
            Garage.PopOpenRequest();
            ErrorWindow.ShowStandardErrorWindow(behaviour);
        }));
        request.Execute();
    }

    public void ClosePurchase()
    {
        _garageView.CloseConfirmationDialog();
    }

    void OnSlotAdded(GameConstant slot)
    {
        GarageSlotDependency dependency = new GarageSlotDependency(slot.tierLevel);
        dependency.name = slot.key;
        dependency.uniqueSlotId = slot.uniqueSlotID;
        dependency.sunkCubes = new System.Collections.Generic.Dictionary<uint, uint>();
        dependency.movementCategories = new Svelto.DataStructures.FasterList<MovementCategory>();

        Garage.AddSlot(dependency);
        Garage.PopOpenRequest();
    }

    readonly GarageView _garageView;
}
