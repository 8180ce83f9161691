/*
 * Turns a steering direction stored from outside into forward and horizontal axis values on an
 * AIInputWrapper component that it adds to the owner. The constructor adds that component and
 * builds an AiSteeringModel from the waypoints, speed and range. SetSteeringInput stores the
 * desired direction. Steer then combines the last stored direction with the model's remaining
 * distance, steering threshold, angle ratio and forward tolerance to fill both axes.
 */
using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// Used for steering this chassis automatically, in the direction of the waypoint passed in
/// </summary>
internal sealed class AiSteeringDriver {
    private AiSteeringModel model;
    private Vector3 steeringInput;
    private AIInputWrapper aiInput;

    internal AiSteeringDriver(GameObject owner, FasterList<Transform> waypoints, float speed, float range) {
        SetAIInput(owner.AddComponent<AIInputWrapper>());
        model = new AiSteeringModel(owner, waypoints, speed, range);
    }

    private Vector3 GetSteeringInput() {
        return steeringInput;
    }

    public void SetSteeringInput(Vector3 value) {
        steeringInput = value;
    }

    public float GetSpeed() {
        return model.GetSpeed();
    }

    public float GetRemainingDistance() {
        return model.GetRemainingDistance();
    }

    public Vector3 GetTargetPosition() {
        return model.TargetPosition;
    }

    public AIInputWrapper GetAIInput() {
        return aiInput;
    }

    private void SetAIInput(AIInputWrapper value) {
        aiInput = value;
    }

    public void Steer(float deltaTime) {
        // Both axes start each call at zero, and the forward check further down relies on that
        // zero to know the turning branch chose nothing.
        GetAIInput().forwardAxis = 0f;
        GetAIInput().horizontalAxis = 0f;

        float remainingDistance = model.GetRemainingDistance();
        float steeringThreshold = model.GetSteeringThreshold();
        float angleRatio = model.GetAngleRatio();
        float forwardTolerance = model.GetForwardTolerance();

        if (GetSteeringInput().x != 0f) {
            // With sideways input the chassis turns only while the angle ratio is below one minus
            // the threshold; with threshold 0.2 it turns while the ratio is under 0.8 and reverses
            // otherwise.
            if (angleRatio < 1f - steeringThreshold) {
                GetAIInput().horizontalAxis = GetSteeringInput().x;
            } else {
                GetAIInput().forwardAxis = -1f;
            }
        }

        if (GetAIInput().forwardAxis == 0f) {
            if (GetSteeringInput().z < 0f) {
                GetAIInput().forwardAxis = -1f;
            } else if (GetSteeringInput().z > 0f) {
                // Forward drive is allowed with no sideways input, with a near-zero angle ratio,
                // or with a ratio above threshold times tolerance.
                if (GetSteeringInput().x == 0f || angleRatio < 0.001f || steeringThreshold * forwardTolerance < angleRatio) {
                    GetAIInput().forwardAxis = 1f;
                }
            }
        }

        // A negative remaining distance while reversing mirrors the turn so backing up swings the
        // chassis the other way.
        if (remainingDistance < 0f && GetAIInput().forwardAxis < 0f) {
            GetAIInput().horizontalAxis *= -1f;
        }
    }
}
