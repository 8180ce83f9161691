using Simulation;
using UnityEngine;
using Xunit;

namespace Tests.Movement
{
    // Driving with mech legs (job 17): the gait controller gives the legs of one row alternating
    // frames, and on each gait tick lifts the legs whose frame has come, while the others stay down.
    public class LegGaitTests
    {
        public LegGaitTests()
        {
            EngineHost.Reset();
            GameObject camera = new GameObject("Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
        }

        static CubeMechLeg AddLeg(GameObject body, float x)
        {
            GameObject legObject = new GameObject("Leg");
            legObject.transform.parent = body.transform;
            legObject.transform.localPosition = new Vector3(x, 0f, 0f);
            return legObject.AddComponent<CubeMechLeg>();
        }

        [Fact]
        public void LegsOfARowStepInTurn()
        {
            GameObject body = new GameObject("Body");
            body.AddComponent<Rigidbody>();
            CubeMechLeg right = AddLeg(body, 1f);
            CubeMechLeg left = AddLeg(body, -1f);
            LegGaitController gait = new LegGaitController(body);
            gait.AddLeg(right);
            gait.AddLeg(left);
            // Both feet stand on the ground, as the leg controller's ground probe reports.
            right.legData.SetHeld(true);
            left.legData.SetHeld(true);

            Assert.Equal(0, left.legGraphics.Index);
            Assert.Equal(1, right.legGraphics.Index);

            gait.UpdateLegs(0.01f);
            Assert.False(left.legGraphics.Up);
            Assert.False(right.legGraphics.Up);

            gait.UpdateLegs(0.1f);
            Assert.True(right.legGraphics.Up);
            Assert.False(left.legGraphics.Up);
        }
    }
}
