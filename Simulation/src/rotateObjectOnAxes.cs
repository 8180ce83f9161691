/*
 * Spins the object every frame about the axes picked by three flags, at speed degrees per second
 * on each axis; with X and Y set and speed 90, each frame turns it by (90, 90, 0) times the frame
 * time.
 */
using UnityEngine;
using System.Collections;

public class rotateObject : MonoBehaviour
{

    public bool rotateX, rotateY, rotateZ;
    public float speed;
    Vector3 rotationVector;

    void OnEnable()
    {
        // OnEnable runs again on every re-enable, so the vector is reset here instead of adding
        // the axes a second time.
        rotationVector = Vector3.zero;
        if (rotateX)
        {
            rotationVector += new Vector3(1, 0, 0);
        }

        if (rotateY)
        {
            rotationVector += new Vector3(0, 1, 0);
        }

        if (rotateZ)
        {
            rotationVector += new Vector3(0, 0, 1);
        }

        StartCoroutine(RotateObject());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator RotateObject()
    {
        while (true)
        {
            this.transform.Rotate(rotationVector * Time.deltaTime * speed);

            yield return null;
        }
    }

}
