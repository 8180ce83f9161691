using UnityEngine;

using Mothership;
using System;

internal sealed class GarageSlotEditPresenter
{
    GarageView _garageView;
    GarageController _slotModel;

    [Svelto.IoC.Inject]
    internal GarageController SlotModel { private get { return _slotModel; } set { _slotModel = value; } }

    [Svelto.IoC.Inject]
    internal Svelto.ServiceLayer.IServiceRequestFactory RequestFactory { private get; set; }

    [Svelto.IoC.Inject]
    internal ICubeWorldInteractions Roster { private get; set; }

    public GarageSlotEditPresenter(GarageView garageView, Svelto.IoC.IContainer container)
    {
        _garageView = garageView;
        _garageView.garageSlotEdit = this;
        container.Inject(this);
    }

    /// <summary>
    /// Reselecting the current slot, or selecting while a request is open, does nothing.
    /// </summary>
    public void SelectSlot(uint slot)
    {
        if (slot == SlotModel.GetCurrentSlot())
            return;
        if (SlotModel.HasOpenRequests())
            return;

        // The open-request marker blocks other selections until the steps below finish; they all
        // run synchronously before the pop.
        SlotModel.PushOpenRequest();

        SlotModel.SelectSlot(slot);
        SlotModel.ApplyCurrentName();        

        SlotModel.SyncSlotToServer();
        SlotModel.OpenGarageForCurrentSlot();
        SlotModel.PopOpenRequest();
    }

    public void DeleteSlot(uint slot)
    {
        DeleteSlotRequest request = RequestFactory.Create<DeleteSlotRequest, uint>(slot);
        request.Execute();
    }

    static void OnRenamed(string name) { }


    public void RenameSlot(string name)
    {
        // The server is asked to rename only if the local name was accepted.
        if(SlotModel.ApplyName(name))
        {
            RenameSlotRequest request = RequestFactory.Create<RenameSlotRequest, VersionedLabel>(new VersionedLabel(SlotModel.GetCurrentSlot(), name));
            var onSuccess = new Action<string>(OnRenamed);
            // The open request is popped only on failure; success leaves any pushed marker in
            // place.
            request.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<string>(onSuccess, delegate (Svelto.ServiceLayer.ServiceBehaviour r) { ErrorWindow.ShowStandardErrorWindow(r); SlotModel.PopOpenRequest(); }));
            request.Execute();
        }
    }
}
