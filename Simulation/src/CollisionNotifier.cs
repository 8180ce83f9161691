/*
 * Sits on each corner trigger box and forwards overlaps with objects on masked layers to its
 * CollisionAvoidanceBehaviour, tagged with a fixed corner direction and a primary or secondary
 * flag.
 */
using UnityEngine;

public sealed class CollisionNotifier : MonoBehaviour
{
  
  Vector3 _collisionDirection = Vector3.zero;

  CollisionAvoidanceBehaviour _collisionBehaviour;
  int _collisionLayerMask;

  bool _isSecondaryCollider;

  public CollisionAvoidanceBehaviour collisionBehaviour
  {
    private get { return _collisionBehaviour; }
    set { _collisionBehaviour = value; }
  }

  public int collisionLayerMask
  {
    private get { return _collisionLayerMask; }
    set { _collisionLayerMask = value; }
  }

  public bool isSecondaryCollider
  {
      private get { return _isSecondaryCollider; }
      set { _isSecondaryCollider = value; }
  }

  /// <summary>
  /// Turns a corner into a sign vector. For example, TopLeft gives (-1,1,0) and BottomRight gives
  /// (1,-1,0). The z value is never set, so it stays 0.
  /// </summary>
  public CornerDirection colliderDirection
  {
    set
    {
      switch(value)
      {
        case CornerDirection.TopLeft:
        case CornerDirection.BottomLeft:
          _collisionDirection.x = -1f;
          break;

        case CornerDirection.TopRight:
        case CornerDirection.BottomRight:
          _collisionDirection.x = 1f;
          break;
      }

      switch(value)
      {
        case CornerDirection.TopLeft:
        case CornerDirection.TopRight:
          _collisionDirection.y = 1f;
          break;

        case CornerDirection.BottomRight:
        case CornerDirection.BottomLeft:
          _collisionDirection.y = -1f;
          break;
      }
    }
  }

  void OnTriggerStay(Collider collider)
  {
    // Tests the other object's layer bit against the mask. For example, layer 9 gives 1<<9 = 512,
    // and the collision is reported only if bit 512 is set in the mask.
    if (0 != ((1 << collider.gameObject.layer) & _collisionLayerMask))
      collisionBehaviour.NotifyCollision(_collisionDirection, _isSecondaryCollider);
  }

}
