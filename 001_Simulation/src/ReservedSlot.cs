internal sealed class ReservedSlot
{
}
