/*
 * Draws the beam: it stretches the beam along z to the target distance, tiles its texture in
 * proportion to that length, scrolls the texture over time, and turns the beam toward the hit
 * point. StartBeam and StopBeam switch the object on and off, and UpdateBeam refreshes the length
 * and facing while the beam is running.
 */
using UnityEngine;

namespace Simulation
{
    public class NanoBeamGfx : MonoBehaviour
    {
		public Transform	beam;
		public float		beamPeriod      = 3f;
		public float		beamScaleFactor = 2.5f;

		private float		_beamTimer;
		private Material	_beamMaterial;
		private Vector3		_hitPosition;
		private Transform	_cameraTransform;
		private float		_initialBeamTexScale;
	    private bool _isActive = false;

	    public bool IsActive => _isActive;

	    private float _maxRange;
	    public float MaxRange

	    {
	        get { return _maxRange; }
	        set { _maxRange = value; }
	    }

        /// <summary>
        /// Needs a main camera and a MeshRenderer under beam when Awake runs; the original vertical
        /// texture scale is kept as the per-unit tiling.
        /// </summary>
        private void Awake()
		{
			_cameraTransform = Camera.main.transform;
			_beamMaterial = beam.GetComponentInChildren<MeshRenderer>().materials[0];
			_initialBeamTexScale = _beamMaterial.mainTextureScale.y;
		}

		public void StartBeam( float distance )
		{
			_beamTimer = 0f;
		    gameObject.SetActive(true);
		    _isActive = true;
            
		    var insideTransform = transform;

		    var scale = insideTransform.localScale;
		    // For example, a distance of 4 with a factor of 2.5 gives a z scale of 10.
		    scale.z = distance * beamScaleFactor;
		    insideTransform.localScale = scale;
		    
            UpdateScale();
		}

	    public void StopBeam()
	    {
            _isActive = false;
            gameObject.SetActive(false);		    
	    }

	    public void UpdateBeam(Vector3 hitPosition, float distance)
		{
		    var relevantTransform = transform;

		    _hitPosition = hitPosition;
		    
		    var scale = relevantTransform.localScale;
		    scale.z = distance * beamScaleFactor;
		    relevantTransform.localScale = scale;
		    
            UpdateScale();
		    
            UpdateFaceCamera();
        }

		void Update()
		{
			// The timer wraps at |beamPeriod|, so with a period of 3 the offset cycles from 0 to 1
			// every 3 seconds. A negative period gives an offset from 0 to -1, which scrolls the
			// texture the other way.
			_beamTimer += Time.deltaTime;
			var scaledBeamPeriod = Mathf.Abs(beamPeriod);
			if (_beamTimer > scaledBeamPeriod)
				_beamTimer -= scaledBeamPeriod;
			UpdateBeamTexture();
		}

		void UpdateBeamTexture()
		{
			var beamOffset = _beamTimer / beamPeriod;
			_beamMaterial.mainTextureOffset = new Vector2(0f, beamOffset);
		}

		void UpdateFaceCamera()
		{
			// rotate the beam quads to face the camera
			var cameraToBeam = _cameraTransform.position - beam.position;
			// The beam points at the hit position, and its up axis is taken from the direction
			// toward the camera, so the flat quads turn to face the viewer.
			beam.LookAt(_hitPosition, cameraToBeam);
		}

		void UpdateScale()
		{
            var zAxisScale  = transform.localScale.z;
            var textureScale    = _beamMaterial.mainTextureScale;
            // With a z scale of 10 and an initial scale of 1, the texture repeats 10 times along
            // the beam. It is written to both _MainTex and _Emissive so the two layers stay
            // aligned.
            textureScale.y  = zAxisScale * _initialBeamTexScale;
            _beamMaterial.mainTextureScale = textureScale;
            _beamMaterial.SetTextureScale("_MainTex", textureScale);
            _beamMaterial.SetTextureScale("_Emissive", textureScale);
        }
		
		private void OnDisable()
		{
		}
    }
}
