// Stand-in for DOTween: the easing curves a tween can follow.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad,
        OutBack
    }
}
