using Simulation;
using UnityEngine;
using Xunit;

namespace Tests.Movement
{
    // Driving with tank tracks (job 17): the torque a track hands its wheels is the mean of the
    // last eight torques asked of it, so a track picks up and lets go smoothly.
    public class TrackDriveTests
    {
        public TrackDriveTests()
        {
            EngineHost.Reset();
        }

        [Fact]
        public void TrackTorqueIsTheMeanOfTheLastRequests()
        {
            GameObject body = new GameObject("Body");
            Rigidbody rb = body.AddComponent<Rigidbody>();
            GameObject trackObject = new GameObject("Track");
            trackObject.transform.parent = body.transform;
            CubeTankTrack track = trackObject.AddComponent<CubeTankTrack>();
            WheelColliderData wheel = new WheelColliderData();
            wheel.wheelObj = trackObject.transform;
            wheel.radius = 0.5f;
            wheel.wheelCollider = trackObject.AddComponent<WheelCollider>();
            ((IWheelColliderInfo)track).SetWheelColliderInfo(wheel);

            track.SetTorque(80f, 0f, 0f, rb);
            Assert.Equal(80f, wheel.wheelCollider.motorTorque);
            track.SetTorque(0f, 0f, 0f, rb);
            Assert.Equal(40f, wheel.wheelCollider.motorTorque);
            for (int i = 0; i < 8; i++)
            {
                track.SetTorque(0f, 0f, 0f, rb);
            }
            Assert.Equal(0f, wheel.wheelCollider.motorTorque);
        }
    }
}
