using Xunit;

// What a shot or lock-on ray hit: the collider's layer names the kind of target,
// and only players, team bases and fusion towers are machines that take cube damage.
namespace Tests.Model
{
    public class TargetRulesTests
    {
        [Fact]
        public void ColliderLayerNamesTheTargetKind()
        {
            Assert.Equal(TargetType.Player, TargetRules.LayerToTargetType(PhysicsLayers.RemotePlayerLayer));
            Assert.Equal(TargetType.Player, TargetRules.LayerToTargetType(PhysicsLayers.SwitchingPlayerLayer));
            Assert.Equal(TargetType.TeamBase, TargetRules.LayerToTargetType(PhysicsLayers.TeamBaseLayer));
            Assert.Equal(TargetType.FusionTower, TargetRules.LayerToTargetType(PhysicsLayers.FusionTowerLayer));
            Assert.Equal(TargetType.FusionShield, TargetRules.LayerToTargetType(PhysicsLayers.LAYER_FUSION_SHIELD));
            Assert.Equal(TargetType.Environment, TargetRules.LayerToTargetType(PhysicsLayers.ExcludedColliders));
            Assert.True(TargetRules.IsMachine(TargetType.TeamBase));
            Assert.False(TargetRules.IsMachine(TargetType.FusionShield));
        }
    }
}
