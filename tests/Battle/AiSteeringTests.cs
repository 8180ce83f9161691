using Svelto.DataStructures;
using UnityEngine;
using Xunit;

namespace Tests.Battle
{
    /// <summary>
    /// An AI chassis of the practice battle steers to its waypoint: it drives forward at a waypoint
    /// ahead, turns and drives at one ahead to the side, and reverses from one behind it.
    /// </summary>
    public class AiSteeringTests
    {
        static AIInputWrapper Steer(Vector3 waypoint, Vector3 steeringInput)
        {
            var chassis = new GameObject("chassis");
            var target = new GameObject("waypoint");
            target.transform.position = waypoint;
            var waypoints = new FasterList<Transform>();
            waypoints.Add(target.transform);
            var driver = new AiSteeringDriver(chassis, waypoints, 10f, 1f);
            driver.SetSteeringInput(steeringInput);
            driver.Steer(0.02f);
            return driver.GetAIInput();
        }

        [Fact]
        public void DrivesForwardToAWaypointAhead()
        {
            AIInputWrapper input = Steer(new Vector3(0f, 0f, 20f), new Vector3(0f, 0f, 1f));

            Assert.Equal(1f, input.forwardAxis);
            Assert.Equal(0f, input.horizontalAxis);
        }

        [Fact]
        public void TurnsAndDrivesToAWaypointAheadToTheSide()
        {
            AIInputWrapper input = Steer(new Vector3(20f, 0f, 20f), new Vector3(1f, 0f, 1f));

            Assert.Equal(1f, input.forwardAxis);
            Assert.Equal(1f, input.horizontalAxis);
        }

        [Fact]
        public void ReversesFromAWaypointBehind()
        {
            AIInputWrapper input = Steer(new Vector3(5f, 0f, -20f), new Vector3(1f, 0f, 1f));

            Assert.Equal(-1f, input.forwardAxis);
            Assert.Equal(0f, input.horizontalAxis);
        }
    }
}
