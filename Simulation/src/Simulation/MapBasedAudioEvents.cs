/*
 * Exposes a serialized audio event name, gameStart, read-only through GameStart for other code.
 */
using UnityEngine;

namespace Simulation
{
    internal class MapBasedAudioEvents : MonoBehaviour
    {
        [SerializeField]
        string gameStart;

        public string GameStart
        {
            get
            {
                return gameStart;
            }
        }

        void Start()
        {

        }
    }
}
