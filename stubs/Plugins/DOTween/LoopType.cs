// Stand-in for DOTween: how a looping tween starts its next loop: from the start again, or back.
namespace DG.Tweening
{
    public enum LoopType
    {
        Restart,
        Yoyo
    }
}
