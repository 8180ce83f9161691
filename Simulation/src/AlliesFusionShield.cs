/*
 * InitHealer copies the centre and radius of the inspector-assigned capsule and sphere colliders
 * into FusionShieldCollider values, then destroys the Unity colliders. After that, the shield
 * shape is available only through GetCylinder and GetSpheres. InitHealer must therefore run once,
 * before these getters are used.
 */
using UnityEngine;
using Simulation;

public class AlliesFusionShield: MonoBehaviour, IHealer, ShieldComponent, Svelto.ES.Legacy.IComponent
{
    public CapsuleCollider capsuleCollider;

    public SphereCollider[] sphereColliders;

    public void InitHealer()
    {
        _cylinder = new FusionShieldCollider(capsuleCollider.center, capsuleCollider.radius);
        // centre and radius are value types, so the copied data stays valid after the collider is
        // destroyed.
        Destroy(capsuleCollider);
        _spheres = new FusionShieldCollider[sphereColliders.Length];
        for (int i = 0; i < sphereColliders.Length; i++)
        {
            _spheres[i] = new FusionShieldCollider(sphereColliders[i].center, sphereColliders[i].radius);
            Destroy(sphereColliders[i]);
        }
    }

    public bool IsActive()
    {
        // activeSelf ignores parents, so a shield under an inactive parent still reports active.
        return gameObject.activeSelf == true;
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public FusionShieldCollider GetCylinder()
    {
        // Null until InitHealer has run.
        return _cylinder;
    }

    public FusionShieldCollider[] GetSpheres()
    {
        return _spheres;
    }

    // the allies' shield: the server's shield state for the player's team turns it on or off
    bool ShieldComponent.isEnemy
    {
        get { return false; }
    }

    void ShieldComponent.EnableShield(bool enable)
    {
        gameObject.SetActive(enable);
    }

    private FusionShieldCollider _cylinder;

    private FusionShieldCollider[] _spheres;
}
