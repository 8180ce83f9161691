using System.Collections.Generic;
using UnityEngine;

    /// <summary>
    /// Stores the previous frame's position and rotation per target type and ID.
    /// </summary>
    internal sealed class TargetPositionCache
    {
        public void SetPosition(TargetType targetType, int targetId, Vector3 pos)
        {
            if (!_prevFrameTargetPositions.ContainsKey(targetType))
            {
                _prevFrameTargetPositions[targetType] = new Dictionary<int, Vector3>();
            }

            _prevFrameTargetPositions[targetType][targetId] = pos;
        }

        public Vector3 GetPosition(TargetType targetType, int targetId)
        {
            // Throws KeyNotFoundException if nothing was set for this type or ID.
            return _prevFrameTargetPositions[targetType][targetId];
        }

        /// <summary>
        /// Positions and rotations are stored separately, so setting one does not create the other.
        /// </summary>
        Dictionary<TargetType, Dictionary<int, Vector3>> _prevFrameTargetPositions = new Dictionary<TargetType, Dictionary<int, Vector3>>(new TargetTypeComparer());
        Dictionary<TargetType, Dictionary<int, Quaternion>> _prevFrameTargetRotation = new Dictionary<TargetType, Dictionary<int, Quaternion>>(new TargetTypeComparer());

        public void SetRotation(TargetType targetType, int targetId, Quaternion rot)
        {
            if (!_prevFrameTargetRotation.ContainsKey(targetType))
            {
                _prevFrameTargetRotation[targetType] = new Dictionary<int, Quaternion>();
            }

            _prevFrameTargetRotation[targetType][targetId] = rot;
        }

        public Quaternion GetRotation(TargetType targetType, int targetId)
        {
            return _prevFrameTargetRotation[targetType][targetId];
        }
    }
