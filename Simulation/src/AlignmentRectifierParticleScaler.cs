/*
 * Multiplies local scale by a factor and, unless scaleTransformOnly is set, the particle start
 * size too; calls compound, so two calls with 2 give 4x.
 */
using UnityEngine;

public sealed     class AlignmentRectifierParticleScaler:MonoBehaviour
    {
        public bool scaleTransformOnly;

        public void ScaleSize(float scale)
        {
            Vector3 v = this.transform.localScale;
            
            v*=scale;

            this.transform.localScale = v;

            if(scaleTransformOnly == false)
                this._particleSystem.startSize *=scale;
        }

        /// <summary>
        /// Caches the sibling ParticleSystem once, which ScaleSize needs.
        /// </summary>
        void OnEnable()
        {
            if( this._particleSystem== null)
                this._particleSystem = this.GetComponent<ParticleSystem>();
        }

        private ParticleSystem _particleSystem;
    }
