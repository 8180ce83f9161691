// Stand-in for DOTween: the shortcuts that tween a transform's position, rotation and scale.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Play(new Tweener(() => target.position, v => target.position = v, endValue, duration, false));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.Play(new Tweener(() => target.position, v => target.position = new Vector3(v.x, target.position.y, target.position.z), new Vector3(endValue, 0f, 0f), duration, false));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Play(new Tweener(() => target.position, v => target.position = new Vector3(target.position.x, v.y, target.position.z), new Vector3(0f, endValue, 0f), duration, false));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Play(new Tweener(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, true));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Play(new Tweener(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, true));
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.Play(new Tweener(() => target.localScale, v => target.localScale = new Vector3(target.localScale.x, v.y, target.localScale.z), new Vector3(0f, endValue, 0f), duration, false));
        }
    }
}
