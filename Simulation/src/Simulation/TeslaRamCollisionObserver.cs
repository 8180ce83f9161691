/*
 * Relays this object's collision and trigger enter and exit callbacks to the owning
 * TeslaRamMonoBehaviour, passing each argument by reference; owner must be assigned.
 */
using UnityEngine;

namespace Simulation
{
    public class TeslaRamCollisionObserver : MonoBehaviour
    {
        public TeslaRamMonoBehaviour owner;

        void OnCollisionEnter(Collision col) {
            owner.OnCollisionEnterEvent(ref col);
        }

        void OnCollisionExit (Collision col) {
           owner.OnCollisionExitEvent(ref col); 
        }

        void OnTriggerEnter (Collider other) {
          owner.OnTriggerEnterEvent(ref other);   
        }

        void OnTriggerExit (Collider other) {
            owner.OnTriggerExitEvent(ref other);
        }
    }
}
