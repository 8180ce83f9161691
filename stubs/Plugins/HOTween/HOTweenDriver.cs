// Stand-in for HOTween: the hidden script whose Update advances the playing tweens.
using UnityEngine;

namespace Holoville.HOTween
{
    internal sealed class HOTweenDriver : MonoBehaviour
    {
        private void Update()
        {
            HOTween.Update(Time.deltaTime);
        }
    }
}
