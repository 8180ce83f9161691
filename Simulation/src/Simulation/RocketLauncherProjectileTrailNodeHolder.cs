/*
 * A Unity-side holder typed to RocketLauncherProjectileTrailNode that adds nothing to its base.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class RocketLauncherProjectileTrailNodeHolder:UnityNodeHolder<RocketLauncherProjectileTrailNode>
    {

    }
}
