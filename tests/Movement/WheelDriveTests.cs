using Simulation;
using Svelto.Ticker;
using UnityEngine;
using Xunit;

namespace Tests.Movement
{
    // Driving with wheels (job 17): forward input drives the wheels with a torque that ramps up
    // while the input is held; letting go leaves them coasting against their free-wheel brake.
    public class WheelDriveTests
    {
        sealed class Controls : IMachineControl
        {
            public float horizontalAxis { get; set; }
            public float forwardAxis { get; set; }
            public bool moveUpwards { get; set; }
            public bool moveDown { get; set; }
            public float mouseX { get; set; }
            public float mouseY { get; set; }
            public float fire1 { get; set; }
            public float fire2 { get; set; }
            public bool pulseAR { get; set; }
            public bool toggleLight { get; set; }
        }

        public WheelDriveTests()
        {
            EngineHost.Reset();
        }

        [Fact]
        public void ForwardInputDrivesTheWheels()
        {
            GameObject body = new GameObject("Body");
            Rigidbody rb = body.AddComponent<Rigidbody>();
            rb.mass = 10f;
            GameObject wheelObject = new GameObject("Wheel");
            wheelObject.transform.parent = body.transform;
            wheelObject.AddComponent<CubeInstance>().mass = 1f;
            CubeWheel wheel = wheelObject.AddComponent<CubeWheel>();
            WheelColliderData data = new WheelColliderData();
            data.wheelObj = wheelObject.transform;
            data.radius = 0.5f;
            data.wheelCollider = wheelObject.AddComponent<WheelCollider>();
            ((IWheelColliderInfo)wheel).SetWheelColliderInfo(data);
            ((IWheelColliderInfo)wheel).WheelColliderActivated();
            EngineHost.RunFrames(1);

            Controls controls = new Controls();
            WheelDriveController drive = new WheelDriveController();
            drive.Initialize(rb, controls, new DefaultTicker());

            controls.forwardAxis = 1f;
            float firstTorque = 0f;
            for (int i = 0; i < 10; i++)
            {
                drive.Tick(0.02f);
                drive.PhysicsTick(0.02f);
                if (i == 1)
                {
                    firstTorque = data.wheelCollider.motorTorque;
                }
            }
            Assert.True(firstTorque > 0f);
            Assert.True(data.wheelCollider.motorTorque > firstTorque);
            Assert.Equal(0f, data.wheelCollider.brakeTorque);

            controls.forwardAxis = 0f;
            drive.Tick(0.02f);
            drive.PhysicsTick(0.02f);
            Assert.Equal(0f, data.wheelCollider.motorTorque);
            Assert.Equal(wheel.freeWheelBrakeTorque, data.wheelCollider.brakeTorque);
        }
    }
}
