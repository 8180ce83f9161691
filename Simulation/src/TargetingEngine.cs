using Simulation;
using Svelto.ES;
using Svelto.Ticker;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each frame points the local player's weapons at what the crosshair (the centre of the main
/// camera's view) is on: the nearest thing a shot can hit that is not the player's own machine,
/// or the far end of the view when there is none.
/// </summary>
internal sealed class TargetingEngine : INodeEngine<INode>, ITickable
{
    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(WeaponAimNode) };
    }

    public void Add(INode node)
    {
        var aimNode = (WeaponAimNode)node;
        if (aimNode.weaponOwner.weaponOwnedByMe)
            _localWeapons.Add(aimNode);
    }

    public void Remove(INode node)
    {
        _localWeapons.Remove((WeaponAimNode)node);
    }

    public void Tick(float deltaSec)
    {
        Camera camera = Camera.main;
        if (_localWeapons.Count == 0 || camera == null)
            return;

        Ray ray = camera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
        RaycastHit[] hits = Physics.RaycastAll(ray, camera.farClipPlane, PhysicsLayers.LAYER_FILTER_DAMAGE);

        for (int i = 0; i < _localWeapons.Count; i++)
        {
            WeaponAimNode weapon = _localWeapons[i];
            Transform ownMachine = weapon.weaponRotationTransforms.horizontalTransform.root;

            weapon.aimingComponent.targetPoint = GetTargetPoint(ray, hits, ownMachine, camera.farClipPlane);
        }
    }

    static Vector3 GetTargetPoint(Ray ray, RaycastHit[] hits, Transform ownMachine, float farDistance)
    {
        float nearest = farDistance;
        Vector3 targetPoint = ray.GetPoint(farDistance);

        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].distance < nearest && hits[i].transform.root != ownMachine)
            {
                nearest = hits[i].distance;
                targetPoint = hits[i].point;
            }
        }

        return targetPoint;
    }

    readonly List<WeaponAimNode> _localWeapons = new List<WeaponAimNode>();
}
