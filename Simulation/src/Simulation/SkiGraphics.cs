/*
 * Animates a ski's visual parts each frame. It turns the steering node to the ski's steer angle.
 * It also places the suspension between the compressed and extended points and tilts its hinge,
 * using two rays cast ahead of and behind the ski.
 */
using UnityEngine;

namespace Simulation
{
	public class SkiGraphics : MonoBehaviour, IDisableOffScreen, IRemoteMultiplayer
	{
		public Transform steeringNode;
		public Transform suspensionNode;
		public Transform suspensionHinge;
		public Transform compressedPosition;
		public Transform extendedPosition;
		public Transform raycastPoint;
		public float raycastOffset = 1.0f;
		public float raycastDist = 1.0f;
		public float raycastBackTrack = 0.2f;
		
		private CubeSki _ski;
		private Transform T;
		private float suspensionTravel;
		private bool disableOffScreen;
		private float _angle;

		/// <summary>
		/// For a remote player the steer angle is not read from the ski, so it must be written
		/// through steerAngle.
		/// </summary>
		public bool isRemotePlayer { private get { return disableOffScreen; } set { disableOffScreen = value; } }
		public float steerAngle { get { return _angle; } set { _angle = value; } }

		void Start()
		{
			T = this.GetComponent<Transform>();
			_ski = GetComponentInChildren<CubeSki>();
			// The travel is clamped to at least 0.001 so the division in SetSuspensionHeight never
			// hits zero, and to at most the ray length.
			suspensionTravel = (Mathf.Clamp(Mathf.Abs(Vector3.Dot(extendedPosition.position - compressedPosition.position, T.up)), 0.001f, raycastDist));
		}

		void Update()
		{
			RotateSteeringNode();
			SetSuspensionHeight();
		}
	    
	    private void RotateSteeringNode(){
	        if (steeringNode!=null){
				if(!isRemotePlayer)
				{
					steerAngle = _ski.data.currSteerAngle;
				}
	            steeringNode.localRotation = Quaternion.AngleAxis(steerAngle, Vector3.up);
	        }
	    }
	    
	    private void SetSuspensionHeight(){
	        Vector3 up = T.up;
	        Vector3 offset = T.forward*raycastOffset;
	        
	        float forwardDist = raycastDist, backDist = raycastDist;
	        // Rays start raycastBackTrack below the point and are lengthened by the same amount,
	        // which is then subtracted from each hit. A ray that misses keeps the full
	        // raycastDist.
	        Vector3 pos = raycastPoint.position - raycastBackTrack*up;
	        RaycastHit frontHit, backHit;

			bool hitFront = Physics.Raycast(pos+offset, up, out frontHit, raycastDist+raycastBackTrack, PhysicsLayers.MovingMask);
			bool hitBack  = Physics.Raycast(pos-offset, up, out backHit, raycastDist+raycastBackTrack, PhysicsLayers.MovingMask);

	        if(hitFront)
	            forwardDist = Mathf.Clamp(frontHit.distance-raycastBackTrack, 0, raycastDist);
	        if(hitBack)
	            backDist = Mathf.Clamp(backHit.distance-raycastBackTrack, 0, raycastDist);
	        
	        float midpointDist = (forwardDist + backDist)*0.5f;
	        // For example, a mid distance of 0.5 over a travel of 1 puts the node halfway between
	        // the compressed and extended points.
	        float travelPerc = Mathf.Clamp01(midpointDist/suspensionTravel);
	        // Front 0.6 and back 0.4 with offset 1 tilt the hinge by atan2(0.2, 2), about 5.7
	        // degrees.
	        float angleFB = Mathf.Atan2(forwardDist-backDist, 2*raycastOffset);
	        
	        suspensionNode.position = (1-travelPerc)*compressedPosition.position
                                    + travelPerc*extendedPosition.position;
            suspensionHinge.localRotation = Quaternion.AngleAxis(angleFB*Mathf.Rad2Deg, Vector3.right);
            
            Debug.DrawRay(raycastPoint.position+offset, up*forwardDist, Color.green);
            Debug.DrawRay(raycastPoint.position-offset, up*backDist, Color.green);
	    }
	}
}
