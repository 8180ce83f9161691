/*
 * Lists the node types the entity system builds for a rocket launcher: stats loading, aiming,
 * lock-on, switching, shooting, timing, effects, zoom, overclock and accuracy. The holder sits on
 * the weapon's GameObject and hands every MonoBehaviour there to the descriptor as its components,
 * and the descriptor exposes the shared builder list.
 */
using UnityEngine;
using Svelto.ES;
namespace Simulation.Hardware.Weapons.RocketLauncher
{
    public class RocketLauncherEntityDescriptor : EntityDescriptor
    {
        /// <summary>
        /// Every rocket launcher descriptor shares this one static array, so a change here applies
        /// to all of them.
        /// </summary>
        static readonly INodeBuilder[] _nodesToBuild =
                {
                new NodeBuilder<LoadRocketLauncherStatsNode>(),
                new NodeBuilder<WeaponAimNode>(),
                new NodeBuilder<LockOnTargetNode>(),
                new NodeBuilder<WeaponSwitchNode>(),
                new NodeBuilder<RocketLauncherShootingNode>(),
                new NodeBuilder<WeaponFireTimingNode>(),
                new NodeBuilder<NextWeaponToFireNode>(),
                new NodeBuilder<RocketLauncherEffectsNode>(),
                new NodeBuilder<ZoomNode>(),
                new NodeBuilder<WeaponOverclockNode>(),
                new NodeBuilder<WeaponWithoutLaserPointerNode>(),
                new NodeBuilder<ShootingAfterEffectsNode>(),
				new NodeBuilder<CrosshairWeaponTrackerNode>(),
                new NodeBuilder<WeaponAccuracyNode>()
                };

        public RocketLauncherEntityDescriptor(object[] components) : base(components)
        {
        }

        public override INodeBuilder[] nodesToBuild
        {
            get
            {
                return _nodesToBuild;
            }
        }
    }
    public class RocketLauncherEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {
        public RocketLauncherEntityDescriptorHolder()
        {
        }

        /// <summary>
        /// GetComponents also returns this holder, and only reaches components on this same
        /// GameObject, not on its children.
        /// </summary>
        public EntityDescriptor BuildDescriptorType()
        {
            return new RocketLauncherEntityDescriptor(GetComponents<MonoBehaviour>());
        }
    }
}
