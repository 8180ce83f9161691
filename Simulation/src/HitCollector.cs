/*
 * Marches a ray through a body's voxel grid from a hit point and records the cells whose placement
 * has a live owner. HitQuery bundles the inputs, which are set in one Initialize call. CollectHits
 * reads them, moves the point and direction into the body's local space and grid scale, then
 * samples along the ray until the remaining range or the result array runs out.
 */
using UnityEngine;

internal sealed class HitCollector
{
    internal sealed class HitQuery
    {
        private Vector3 _hitPoint;

        private Vector3 _sourcePosition;

        private Vector3 _direction;

        private float _range;

        private IWorldGrid _grid;

        private Rigidbody _body;

        private TargetType _targetType;

        private Byte3? _excludedColor;

        public void SetHitPoint(Vector3 value)
        {
            _hitPoint = value;
        }

        public Vector3 GetHitPoint()
        {
            return _hitPoint;
        }

        private void SetSourcePosition(Vector3 value)
        {
            _sourcePosition = value;
        }

        public Vector3 GetSourcePosition()
        {
            return _sourcePosition;
        }

        private void SetDirection(Vector3 value)
        {
            _direction = value;
        }

        public Vector3 GetDirection()
        {
            return _direction;
        }

        private void SetRange(float value)
        {
            _range = value;
        }

        public float GetRange()
        {
            return _range;
        }

        private void SetGrid(IWorldGrid value)
        {
            _grid = value;
        }

        public IWorldGrid GetGrid()
        {
            return _grid;
        }

        private void SetBody(Rigidbody value)
        {
            _body = value;
        }

        public Rigidbody GetBody()
        {
            return _body;
        }

        private void SetTargetType(TargetType value)
        {
            _targetType = value;
        }

        public TargetType GetTargetType()
        {
            return _targetType;
        }

        private void SetExcludedColor(Byte3? value)
        {
            _excludedColor = value;
        }

        public Byte3? GetExcludedColor()
        {
            return _excludedColor;
        }

        /// <summary>
        /// Sets every field; afterwards only the hit point can be changed from outside.
        /// </summary>
        public void Initialize(Vector3 hitPoint, Rigidbody body, Vector3 sourcePosition, Vector3 direction, float range, IWorldGrid grid, TargetType targetType, Byte3? excludedColor)
        {
            SetHitPoint(hitPoint);
            SetSourcePosition(sourcePosition);
            SetDirection(direction);
            SetRange(range);
            SetGrid(grid);
            SetBody(body);
            SetTargetType(targetType);
            SetExcludedColor(excludedColor);
        }
    }

    internal struct HitVoxel
    {
        public Byte3 voxel;
    }

    /// <summary>
    /// Returns how many entries of hits were written, never more than hits.Length; the query's body
    /// must be non-null.
    /// </summary>
    public static int CollectHits(HitQuery query, HitResult[] hits)
    {
        Quaternion quaternion = Quaternion.Inverse(query.GetBody().rotation);
        Vector3 position = query.GetHitPoint() - query.GetBody().position;
        Vector3 vector = quaternion * position;
        Vector3 vector2 = VoxelMath.ToGridScale(vector, query.GetTargetType());
        Vector3 vector3 = quaternion * query.GetDirection();
        // The range left past the hit point, in grid units, is turned into a step count. If the
        // hit lies beyond range, the value is negative and the loop never runs.
        float value = VoxelMath.ToGridScale(query.GetRange() - Vector3.Distance(query.GetSourcePosition(), query.GetHitPoint()), query.GetTargetType());
        value /= 0.4f;
        value = Mathf.Min(value, 255f);
        Vector3 vector4 = Vector3.one;
        if (vector3.sqrMagnitude > 1E-05f)
        {
            // Scales the direction so its largest component is ±1, so (0, 0, 2) becomes (0, 0, 1);
            // a near-zero direction falls back to (1, 1, 1).
            vector4 = vector3 / Mathf.Max(Mathf.Max(Mathf.Abs(vector3.x), Mathf.Abs(vector3.y)), Mathf.Abs(vector3.z));
        }
        // The march starts one scaled direction behind the hit point, so the cell in which the
        // surface was hit is sampled too.
        Vector3 vector5 = vector2 - vector4;
        vector4 *= 0.4f;
        Int3 zero = Int3.zero;
        int num2;
        int num3;
        // Example: 2 grid units of remaining range give 5 steps and 6 samples, with num2 running
        // from 0 to 5. Samples 0.4 apart can fall in the same cell, and each one that finds a live
        // owner writes its own entry.
        for (num2 = 0, num3 = 0; num2 <= value && num3 < hits.Length; num2++, vector5 += vector4)
        {
            zero = new Int3(Mathf.FloorToInt(vector5.x), Mathf.FloorToInt(vector5.y), Mathf.FloorToInt(vector5.z));
            // Each axis is clamped to 0–255 so the cell fits the Byte3 cast below.
            zero.x = Mathf.Clamp(zero.x, 0, 255);
            zero.y = Mathf.Clamp(zero.y, 0, 255);
            zero.z = Mathf.Clamp(zero.z, 0, 255);
            PlacementInfo placement = query.GetGrid().GetChunkData(zero);
            if (placement != null && !placement.GetOwner().IsDestroyed())
            {
                // Voxels whose owner sits at the excluded cell are skipped but still use up a
                // step.
                if (query.GetExcludedColor() != null && query.GetExcludedColor() == placement.GetOwner().gridPosition)
                {
                    continue;
                }
                hits[num3].hitInfo.voxel = (Byte3)zero;
                num3++;
            }
        }
        return num3;
    }
}
