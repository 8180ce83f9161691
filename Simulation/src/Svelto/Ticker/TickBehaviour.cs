/*
 * The scene object that drives a DefaultTicker from the engine's frame loop.
 */
using System.Collections;
using UnityEngine;

namespace Svelto.Ticker
{
    sealed class TickBehaviour : MonoBehaviour
    {
        internal DefaultTicker ticker;

        void Start()
        {
            StartCoroutine(EndOfFrameLoop());
        }

        void Update()
        {
            ticker.Tick(Time.deltaTime);
        }

        void FixedUpdate()
        {
            ticker.PhysicsTick(Time.fixedDeltaTime);
        }

        void LateUpdate()
        {
            ticker.LateTick(Time.deltaTime);
        }

        IEnumerator EndOfFrameLoop()
        {
            var endOfFrame = new WaitForEndOfFrame();

            while (true)
            {
                yield return endOfFrame;

                ticker.EndOfFrameTick(Time.deltaTime);
            }
        }
    }
}
