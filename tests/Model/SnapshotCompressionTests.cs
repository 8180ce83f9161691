using UnityEngine;
using Xunit;

namespace Tests.Model
{
    // Robot poses go to the battle server packed into 16-bit values: what comes
    // back is the same pose to within the packing's step, rotations included.
    public class SnapshotCompressionTests
    {
        [Fact]
        public void RobotPosesSurviveThePacking()
        {
            TransformSnapshot2 sent = new TransformSnapshot2(new byte[51]);
            sent.positions[0] = new Vector3(120.5f, -3.25f, 800f);
            sent.positions[2] = new Vector3(-1500f, 40f, 0.1f);
            sent.rotations[0] = Quaternion.Euler(10f, 250f, -30f);
            sent.rotations[1] = Quaternion.Euler(0f, 90f, 0f);
            sent.rotations[2] = new Quaternion(0f, 0f, 0f, -1f);
            sent.flags[1] = -5;
            sent.frameIndex = 77;

            byte[] bytes = sent.Serialize();
            TransformSnapshot2 received = new TransformSnapshot2(bytes);

            Assert.Equal(51, bytes.Length);
            for (int i = 0; i < 3; i++)
            {
                Assert.True(Vector3.Distance(sent.positions[i], received.positions[i]) < 0.1f);
                Assert.True(Quaternion.Angle(sent.rotations[i], received.rotations[i]) < 0.5f);
            }
            Assert.Equal(-5, received.flags[1]);
            Assert.Equal(77, received.frameIndex);
        }
    }
}
