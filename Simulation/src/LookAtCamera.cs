/*
 * Turns the object each frame toward the highest-depth perspective camera found at Start,
 * optionally flipped 180 degrees and limited to yaw.
 */
using UnityEngine;

public sealed class LookAtCamera : MonoBehaviour
{
  Transform CameraT;
  Transform T;
  public bool flipAroundYAxis = true;
  public bool lockY;

  void Start()
  {
    // Orthographic cameras are ignored; the first perspective camera is taken and replaced only by
    // a greater depth, so with depths -1 and 0 the second wins.
    float maxDepth = 0;
    foreach (Camera cam in Camera.allCameras)
    {
      if (!cam.orthographic)
      {
        if (CameraT == null || cam.depth > maxDepth)
        {
          CameraT = cam.transform;
          maxDepth = cam.depth;
        }
      }
    }

    T = transform;
  }

  void Update()
  {
    T.LookAt(CameraT);
    if (flipAroundYAxis)
    {
      // Multiplying on the left applies the 180-degree turn about the world Y axis.
      T.rotation = Quaternion.Euler(0, 180, 0) * T.rotation;
    }
    if (lockY)
    {
      // Keeps only the yaw and drops pitch and roll so the object stays upright.
      T.rotation = Quaternion.Euler(0, T.rotation.eulerAngles.y, 0);
    }
  }
}
