/*
 * Tilts the camera's local rotation with a two-step DOTween sequence: a quick tilt away, then an
 * eased return to zero. Start subscribes two handlers to the injected tracker, and OnDestroy
 * removes them. When a percentage event passes the IsPlayer check and is lower than the last one
 * seen, the drop sets the tilt angle. The horizontal direction from the target body toward the
 * shooter body sets the tilt's direction. _currentPercent is the state shared between the two
 * handlers. StartShake plays the same kind of shake without any event.
 */
using UnityEngine;
using DG.Tweening;
using Svelto.IoC;

public sealed class CameraShake:MonoBehaviour
{
    [Inject]
    internal CubeCountTracker cpuManager { private get; set; }
    [Inject]
    internal TargetRegistry teamsContainer { private get; set; }
    [Inject]
    internal TargetHierarchyMap playerMachinesContainer { private get; set; }
    [Inject]
    internal RigidbodyRegistry rigidbodyDataContainer { private get; set; }
    public float hitEffectMagnitudeMultiplier = 10f;

    public float hitEffectduration = 0.2f;
    public float firstPartPercentDuration = 0.2f;
    public Ease firstPartEase = Ease.Linear;
    public Ease secondPartEase = Ease.OutBack;

    /// <summary>
    /// Last percentage seen. It starts at 1 so the first drop is measured from full, and
    /// HandleOnMachineCpuInitialized resets it.
    /// </summary>
    private float _currentPercent = 1f;

    private void HandleOnMachineCpuChanged(int machineIndex, TargetType targetType, int targetTeamId, float percentCpu)
    {
        if (teamsContainer.IsPlayer(TargetType.Player, targetTeamId) == false)
            return;

        if (percentCpu < _currentPercent)
        {
            // Example: a drop from 1.0 to 0.85 gives 0.15 × 10 = 1.5 degrees of tilt.
            float magnitude = _currentPercent - percentCpu;
            magnitude *= hitEffectMagnitudeMultiplier;

            int shooterPlayerIndex;
            Rigidbody shooterRB;
            Rigidbody targetRB;

            shooterPlayerIndex = playerMachinesContainer.GetStored(TargetType.Player, machineIndex);
            shooterRB = rigidbodyDataContainer.Get(TargetType.Player, shooterPlayerIndex);

            var playerIndex = playerMachinesContainer.GetStored(TargetType.Player, targetTeamId);
            targetRB = rigidbodyDataContainer.Get(TargetType.Player, playerIndex);
            
            // If either body is missing, no shake plays, but _currentPercent is still updated
            // below.
            if (targetRB != null && shooterRB != null)
            {
                Vector3 shooterDirection = shooterRB.worldCenterOfMass - targetRB.worldCenterOfMass;

                Vector3 playerForward = transform.forward;
                Vector3 playerRight = transform.right;
                
                playerForward.y = 0f;
                playerForward.Normalize();
                // playerRight stays unnormalized because only the sign of its dot product is used.
                playerRight.y = 0f;

                shooterDirection.y = 0f;
                shooterDirection.Normalize();


                // The clamp keeps rounding from pushing the dot past ±1, where Acos would return
                // NaN.
                var dot = Mathf.Clamp(Vector3.Dot(playerForward, shooterDirection), -1f, 1f);

                var theta = Mathf.Acos(dot);
                
                // Acos only returns 0..π, so the right-side test makes theta signed: a shooter on
                // the right gives a negative angle.
                if (Vector3.Dot(playerRight, shooterDirection) > 0f)
                    theta *= -1f;

                var sin = Mathf.Sin(theta);
                var cos = Mathf.Cos(theta);

                // A shooter dead ahead (theta 0) gives (-magnitude, 0, 0), a pure pitch. A shooter
                // on the right (theta -π/2) gives (0, magnitude, 0), a pure yaw.
                Vector3 tweenAngle = new Vector3(-cos * magnitude, -sin * magnitude, 0f);

                // With the defaults, 0.2 × 0.2 = 0.04 s of tilt and 0.16 s of return.
                float firstDuration = hitEffectduration * firstPartPercentDuration;
                float secondDuration = hitEffectduration - firstDuration;

                var seq = DOTween.Sequence();
                seq.Append((transform.DOLocalRotate(tweenAngle, firstDuration).SetEase(firstPartEase)))
                .Append((transform.DOLocalRotate(Vector3.zero, secondDuration).SetEase(secondPartEase)));
            }
        }

        // The percentage is stored on rises too, so the next drop is measured from the latest
        // value.
        _currentPercent = percentCpu;
    }

    private void Start()
    {
        cpuManager.AddTargetListener(HandleOnMachineCpuChanged);
        cpuManager.AddCountListener(HandleOnMachineCpuInitialized);
    }

    private void HandleOnMachineCpuInitialized(int machineIndex, uint machineTeamIndex)
    {
        if (teamsContainer.IsPlayer(TargetType.Player, machineIndex) == false)
            return;

        _currentPercent = 1f;
    }

    private void OnDestroy()
    {
        cpuManager.RemoveTargetListener(HandleOnMachineCpuChanged);
        cpuManager.RemoveCountListener(HandleOnMachineCpuInitialized);
    }

    /// <summary>
    /// Pitches by -degreeAngles and back, using the same split of duration and the same eases as
    /// hit shakes.
    /// </summary>
    public void StartShake(float duration, float degreeAngles)
    { 
        float firstDuration = duration * firstPartPercentDuration;
        float secondDuration = duration - firstDuration;
        
        var seq = DOTween.Sequence();
        seq.Append((transform.DOLocalRotate(new Vector3(-degreeAngles, 0f, 0f), firstDuration).SetEase(firstPartEase)))
        .Append((transform.DOLocalRotate(Vector3.zero, secondDuration).SetEase(secondPartEase)));
    }
}
