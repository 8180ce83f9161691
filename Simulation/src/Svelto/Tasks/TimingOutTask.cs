/*
 * Waits the given time, in milliseconds of the game clock, and then calls the action once.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Svelto.Tasks
{
    public class TimingOutTask
    {
        public TimingOutTask(float timeMs, Action onTimeOut)
        {
            _timeMs = timeMs;
            _onTimeOut = onTimeOut;
        }

        public IEnumerator GetEnumerator()
        {
            float end = Time.time + _timeMs / 1000f;

            while (Time.time < end)
                yield return null;

            _onTimeOut();
        }

        readonly float  _timeMs;
        readonly Action _onTimeOut;
    }
}
