// Stand-in for the Fabric audio middleware: what a posted event asks for.
namespace Fabric
{
    public enum EventAction
    {
        PlaySound,
        StopSound
    }
}
