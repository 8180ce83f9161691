// Stand-in for HOTween: the easing curves a tween can follow.
namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear,
        EaseInSine,
        EaseOutSine,
        EaseInOutSine,
        EaseInQuad,
        EaseOutQuad
    }
}
