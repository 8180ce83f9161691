using UnityEngine;

    /// <summary>
    /// Picks random points within a radius and replaces them on timeout or on arrival.
    /// </summary>
    internal sealed class WanderPoint
    {
        public WanderPoint(Transform transform, float restDuration, float radius, float reachingDistance)
        {
            objectTransform = transform;
            restingDuration = restDuration;
            maxRadius = radius;
            Outreach = reachingDistance;
            PickNewWanderPoint();
        }

        public Vector3 GetWanderPoint()
        {
            return wanderPoint;
        }

        private void SetWanderPoint(Vector3 value)
        {
            wanderPoint = value;
        }

        public Vector3 GetDirection()
        {
            // Returns zero when the object sits exactly on the point.
            return (GetWanderPoint() - objectTransform.position).normalized;
        }

        public void ReflectWanderPoint()
        {
            var direction = GetWanderPoint() - objectTransform.position;
            // Mirrors the offset across the plane whose normal is the object's forward direction.
            var reflect = Vector3.Reflect(direction, objectTransform.forward);
            SetWanderPoint(objectTransform.position + reflect);
        }

        public void DrawGizmo()
        {
            Gizmos.DrawSphere(GetWanderPoint(), Outreach);
        }

        public void Tick(float deltaTime)
        {
            var targetDirection = GetWanderPoint() - objectTransform.position;
            // Height is ignored, so arrival is measured on the horizontal plane only.
            targetDirection.y = 0.0f;

            restingTime -= deltaTime;
            if (restingTime <= 0.0f || targetDirection.sqrMagnitude <= Outreach * Outreach)
            {
                PickNewWanderPoint();
            }
        }

        private void PickNewWanderPoint()
        {
            // The point is on a sphere around the world origin, not around the object. The random
            // rotation makes the height random as well.
            var target = new Vector3(0, 0, UnityEngine.Random.Range(0f, maxRadius));
            var randomRotation = UnityEngine.Random.rotation;
            target = randomRotation * target;

            SetWanderPoint(target);
            // Picking a point resets the rest timer.
            restingTime = restingDuration;
        }

        private Transform objectTransform;
        private float restingTime;
        private Vector3 wanderPoint;
        private float restingDuration = 10.0f;
        private float maxRadius = 50.0f;
        private float Outreach = 4.0f;
    }
