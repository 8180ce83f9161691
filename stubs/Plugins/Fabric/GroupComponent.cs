// Stand-in for the Fabric audio middleware: a group of sounds with one volume (0 to 1).
using UnityEngine;

namespace Fabric
{
    public class GroupComponent : MonoBehaviour
    {
        [SerializeField]
        private float _volume = 1f;

        public float Volume
        {
            get { return _volume; }
            set { _volume = Mathf.Clamp01(value); }
        }

        public void SetVolume(float volume)
        {
            Volume = volume;
        }

        /// <summary>
        /// Stops the group's sounds; the stand-in plays none.
        /// </summary>
        public void Stop()
        {
        }
    }
}
