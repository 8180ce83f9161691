/*
 * Ticks the tracks of one vehicle's rigidbody through a ticker. Frame and physics ticks go to a
 * TrackGroup built from its CubeTankTrack children, but only while the body exists and is active.
 */
using Svelto.Ticker;
using UnityEngine;

namespace Simulation
{
	public class TankTrackRemoteManager : IPhysicallyTickable
	{
	    TrackGroup _remoteTrack;
        Rigidbody _rigidbody;

		public void InitialiseMachineTankTracks(Rigidbody rigidbody, ITicker ticker)
		{
		    var cubeTankTrack = rigidbody.GetComponentsInChildren<CubeTankTrack>();
            // Without tracks the manager is never registered, so the ticks never run with a null
            // group.
            if (cubeTankTrack.Length == 0) return;
            
		    ticker.Add(this);

		    _rigidbody = rigidbody;
			_remoteTrack = new TrackGroup(_rigidbody, cubeTankTrack);
		}

		// Called every Update
		public void Tick(float deltaSec)
		{
		    if (_rigidbody == null || !_rigidbody.gameObject.activeInHierarchy) return;


            _remoteTrack.Tick();
		}

		// Called every FixedUpdate, maintains proper physical/temporal integration
		public void PhysicsTick(float deltaSec)
		{
		    if (_rigidbody == null || !_rigidbody.gameObject.activeInHierarchy) return;
            _remoteTrack.PhysicsTick();
		}
	}
}
