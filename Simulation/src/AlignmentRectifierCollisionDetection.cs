/*
 * Fires one event when this object's collider either hits or triggers against another collider.
 */
using System;
using UnityEngine;

public class     AlignmentRectifierCollisionDetection:MonoBehaviour
    {
        public event Action OnCollisionDetected
        {
            add
            {
                this._onCollisionDetected+= value;
            }
            remove
            {
                this._onCollisionDetected-= value;
            }
        }

        private  void OnCollisionEnter(Collision coll)
        {
            this._onCollisionDetected();
        }

        private  void OnTriggerEnter(Collider coll)
        {
            this._onCollisionDetected();
        }

        /// <summary>
        /// Starts as a no-op that outside code cannot remove, so invoking it never needs a null
        /// check.
        /// </summary>
        private Action _onCollisionDetected = ()=> {            return;};
    }
