// Stand-in for the EasyAntiCheat client SDK: what a state change is about.
namespace EasyAntiCheat.Client
{
    public enum StateChangeType
    {
        Connection,
        Violation
    }
}
