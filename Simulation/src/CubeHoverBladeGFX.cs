/*
 * Animates a hover blade from the CubeHoverBlade on the same object: each frame it tilts an
 * orientation transform, spins the blade mesh and places and fades the dust under it. For the
 * local player, tilt comes from input and the ground hit is reused from the physics raycast. For
 * remote players, which have no input, tilt is derived from recent thrust positions and the ground
 * is raycast here.
 */
using UnityEngine;
using System.Timers;
using System.Collections.Generic;
using EasyAntiCheat.Client;

public sealed class CubeHoverBladeGFX : MonoBehaviour, IDisableOffScreen, IRemoteMultiplayer
{
    /// <summary>
    /// Lerp factor per frame for the local tilt, so smoothing depends on frame rate.
    /// </summary>
    private const float MAX_GFX_SPEED = 0.1f;

    public Transform spinBladeT;
    public float minSpinSpeed;
    public float spinSpeedMultiplier;

    public Vector3 spinAxis;

    public Transform orientationT;

    public float bladeMoveAmount;
    public float bladeMoveSpeed;

    public Transform dustT;
    public ParticleSystem[] particleSystems;

    private CubeHoverBlade _cubeHoverBlade;
    private Vector3 _thrustPos;
    /// <summary>
    /// Up to four recent thrust positions, used only for remote players.
    /// </summary>
    List<Vector3> _prevThrustPos = new List<Vector3>();
    private Vector3 _orientationOffset;
    private Vector3 _currentLookAtOffset;

    private bool _destroyed;

    public bool isRemotePlayer { private get; set; }

    private void Start()
    {
        _cubeHoverBlade = GetComponent<CubeHoverBlade>();
        _currentLookAtOffset = Vector3.down;
    }

    private void Update()
    {
        if (_destroyed)
        {
            return;
        }
        _thrustPos = _cubeHoverBlade.thrustTransform.position;

        this.ProcessOrienatationOffset();

        this.SpinBlade();

        this.SetupDustEffects();
    }

    private void ProcessOrienatationOffset()
    {
        if (!isRemotePlayer)
        {
            Vector3 input = _cubeHoverBlade.GetInput();

            Transform RB_T = _cubeHoverBlade.GetRB_T();

            // Steering tilts the blade sideways: the offset from the thrust point to the centre of
            // mass, crossed with up, is flipped by the sign of the turn input.
            Vector3 crossBlend = -input.x * Vector3.Cross(_cubeHoverBlade.Body.worldCenterOfMass - _cubeHoverBlade.thrustTransform.position, RB_T.up);

            // Points down, and leans against forward input by half a unit.
            Vector3 desiredLookDir = -RB_T.up + RB_T.forward * -input.z * 0.5f + crossBlend;

            _currentLookAtOffset = Vector3.Lerp(_currentLookAtOffset, desiredLookDir, MAX_GFX_SPEED);

            orientationT.LookAt(orientationT.position + _currentLookAtOffset);
        }
        else
        {
            _orientationOffset = Vector3.zero;
            if (_prevThrustPos.Count > 0)
            {
                for (int i = 0; i < _prevThrustPos.Count; i++)
                {
                    // Averages the vectors from the current position back to earlier ones,
                    // computed before the current position is stored, so the blade leans against
                    // its recent motion.
                    _orientationOffset += _prevThrustPos[i] - _thrustPos;
                }
                _orientationOffset /= _prevThrustPos.Count;
            }
            _prevThrustPos.Add(_thrustPos);
            if (_prevThrustPos.Count > 4)
            {
                // Adding first and then removing keeps the history at no more than four entries.
                _prevThrustPos.RemoveAt(0);
            }
            Vector3 orientLook = orientationT.position + Vector3.down + _orientationOffset;
            orientationT.LookAt(orientLook);
        }
    }

    private void SpinBlade()
    {
        if (_cubeHoverBlade.Body == null)
        {
            return;
        }

        float velocity = 0f;

        // The constant 100 keeps the blade turning at least at minSpinSpeed + 100 ×
        // spinSpeedMultiplier even when the vehicle is still.
        velocity = _cubeHoverBlade.Body.velocity.sqrMagnitude + _cubeHoverBlade.Body.angularVelocity.sqrMagnitude + 100f;

        float amountToRotate = (this.minSpinSpeed + velocity * this.spinSpeedMultiplier) * Time.deltaTime;

        Vector3 rotation = this.spinAxis * amountToRotate;

        // Transform.Rotate takes degrees, applied around spinAxis in local space.
        this.spinBladeT.Rotate(rotation);
    }

    private void SetupDustEffects()
    {
        RaycastHit hit;
        if (!isRemotePlayer)
        {
            hit = _cubeHoverBlade.GetHit();
        }
        else
        {
            // Looks down twice the maximum hover height from the thrust point.
            if (!Physics.Raycast(_thrustPos, Vector3.down, out hit, _cubeHoverBlade.maxHoverHeight * 2f, _cubeHoverBlade.raycastLayer))
            {
                // Nothing within range: place the dust at the end of the ray, where it fades out fully.
                hit.point = _thrustPos + Vector3.down * _cubeHoverBlade.maxHoverHeight * 2f;
                hit.normal = Vector3.up;
            }
        }

        this.dustT.position = hit.point;
        // Faces the dust into the ground surface.
        this.dustT.LookAt(dustT.position - hit.normal);

        foreach (ParticleSystem ps in this.particleSystems)
        {
            if (ps != null)
            {
                Color color = ps.startColor;
                float dist = Vector3.Distance(_thrustPos, hit.point);
                // Fades linearly with height: maxHoverHeight 4 at distance 1 gives alpha 0.75, and
                // 4 or more gives 0.
                color.a = Mathf.Clamp01(1f - 1f / _cubeHoverBlade.maxHoverHeight * dist);
                ps.startColor = color;
            }
        }
    }
}
