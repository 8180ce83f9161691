// Stand-in for Bolt: extra data a connect carries. The stand-in sends none.
namespace Bolt
{
    public interface IProtocolToken
    {
    }
}
