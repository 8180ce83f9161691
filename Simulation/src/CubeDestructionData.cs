/*
 * Serializable record of one debris piece: its transform, its original parent, and its local
 * position, Euler rotation and scale, used to put it back.
 */
using UnityEngine;

[System.Serializable]
public class CubeDestructionData
{
    public Transform piece;
    public Transform parent;
    public Vector3 piecePosition;
    public Vector3 pieceRotation;
    public Vector3 pieceScale;

    public CubeDestructionData(Transform pieceTransform, Transform parentTransform, Vector3 position, Vector3 rotation, Vector3 scale)
    {
        piece = pieceTransform;
        parent = parentTransform;
        piecePosition = position;
        pieceRotation = rotation;
        pieceScale = scale;
        
    }
}
