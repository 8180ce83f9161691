/*
 * Assigns a newly constructed MachineModel to the cached garage slot whose id Inject stored, so
 * Inject must run before Execute.
 */
using Svelto.ServiceLayer;

internal sealed class AssignMachineModelCommand : IServiceRequest<uint>, DeleteSlotRequest, IServiceRequest
{
    private uint slotId;

    public void Inject(uint slotId)
    {
        this.slotId = slotId;
    }

    public void Execute()
    {
        GarageSlotData slot = CachedGameData.garageSlots[slotId];
        slot.machineModel = new MachineModel();
    }
}
