// Stand-in for DOTween: the hidden script whose Update advances the playing tweens.
using UnityEngine;

namespace DG.Tweening
{
    internal sealed class DOTweenDriver : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
