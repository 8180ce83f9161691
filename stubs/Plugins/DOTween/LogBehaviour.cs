// Stand-in for DOTween: how much it logs.
namespace DG.Tweening
{
    public enum LogBehaviour
    {
        Default,
        Verbose,
        ErrorsOnly
    }
}
