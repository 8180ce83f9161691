/*
 * The tesla ram's collision component: the collisions and trigger contacts its collision
 * observers relay are dispatched to the tesla ram engines.
 */
using UnityEngine;

namespace Simulation
{
    public sealed class TeslaRamMonoBehaviour : MonoBehaviour, ICollisionComponent
    {
        public Dispatcher<ICollisionComponent, Collision> onCollisionEnter { get { return _onCollisionEnter; } }
        public Dispatcher<ICollisionComponent, Collision> onCollisionExit { get { return _onCollisionExit; } }
        public Dispatcher<ICollisionComponent, Collider> onTriggerEnter { get { return _onTriggerEnter; } }
        public Dispatcher<ICollisionComponent, Collider> onTriggerExit { get { return _onTriggerExit; } }

        internal void OnCollisionEnterEvent(ref Collision collision)
        {
            _onCollisionEnter.Dispatch(ref collision);
        }

        internal void OnCollisionExitEvent(ref Collision collision)
        {
            _onCollisionExit.Dispatch(ref collision);
        }

        internal void OnTriggerEnterEvent(ref Collider other)
        {
            _onTriggerEnter.Dispatch(ref other);
        }

        internal void OnTriggerExitEvent(ref Collider other)
        {
            _onTriggerExit.Dispatch(ref other);
        }

        void Awake()
        {
            _onCollisionEnter = new Dispatcher<ICollisionComponent, Collision>(this);
            _onCollisionExit = new Dispatcher<ICollisionComponent, Collision>(this);
            _onTriggerEnter = new Dispatcher<ICollisionComponent, Collider>(this);
            _onTriggerExit = new Dispatcher<ICollisionComponent, Collider>(this);
        }

        Dispatcher<ICollisionComponent, Collision> _onCollisionEnter;
        Dispatcher<ICollisionComponent, Collision> _onCollisionExit;
        Dispatcher<ICollisionComponent, Collider> _onTriggerEnter;
        Dispatcher<ICollisionComponent, Collider> _onTriggerExit;
    }
}
