using UnityEngine;

/// <summary>
/// Keeps this object at a rigidbody's centre of mass each frame.
/// </summary>
public class ProtoniumCoreTrailFollower : MonoBehaviour
{

    private Rigidbody _targetRB;
    private Transform _myTransform;

    void Update()
    {
        if (_targetRB != null)
            _myTransform.position = _targetRB.worldCenterOfMass;
    }

    #region Public Methods

    /// <summary>
    /// Set a rigidbody as our target
    /// </summary>
    /// <param name="rb"></param>
    public void SetTarget(Rigidbody rb)
    {
        _myTransform = transform;
        _targetRB = rb;

        // Snaps to the target immediately instead of waiting for the next frame.
        Update();
    }

    /// <summary>
    /// clear any previous target
    /// </summary>
    public void ClearTarget()
    {
        _targetRB = null;
    }

    #endregion Public methods
}
