/*
 * The garage camera's limits: the capsule the camera stays inside, the pitch range, the closest
 * distance and the rotate and zoom speeds. Hands itself to the injected orbit controller on Start.
 */
using Svelto.IoC;
using UnityEngine;

public class CameraPreviewView : MonoBehaviour
{
    [Inject]
    internal CameraOrbitController orbitController { private get; set; }

    public CapsuleCollider capsule;
    public float distanceMin;
    public float pitchMin;
    public float pitchMax;
    public float rotationSpeed;
    public float zoomSpeed;

    void Start()
    {
        orbitController.SetPreview(this);
    }

    public float GetCapsuleRadius()
    {
        return capsule.radius;
    }

    public float GetCapsuleHeight()
    {
        return capsule.height;
    }

    public float GetDistanceMin()
    {
        return distanceMin;
    }
}
