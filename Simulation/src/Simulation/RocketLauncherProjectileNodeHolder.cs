/*
 * A Unity-side holder typed to RocketLauncherProjectileNode that adds nothing to its base.
 */
using Svelto.ES;
using Svelto.Tasks.Unity;
using UnityEngine;

namespace Simulation
{
    public sealed class RocketLauncherProjectileNodeHolder:UnityNodeHolder<RocketLauncherProjectileNode>
    {

    }
}
