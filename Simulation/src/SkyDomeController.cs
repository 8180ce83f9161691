/*
 * After normal updates each frame, resets the dome's world rotation and passes its material a fog
 * value derived from the dome's height. Start must cache that material first.
 */
using UnityEngine;

public class SkyDomeController : MonoBehaviour 
{
    public Vector2 minMaxFog = new Vector2(0.64f, 1100);
    private Material mat;
    public float fogHeight;
    void Start()
    {
        mat = transform.GetComponent<Renderer>().material;
    }

	// Update is called once per frame
	void LateUpdate () 
    {
        transform.rotation = Quaternion.identity;
        if (mat != null)
        {
            // For example, y 0 gives 0.64, and y 1100 gives 0.64 - 1 = -0.36.
            fogHeight = minMaxFog.x - transform.position.y / minMaxFog.y;
            mat.SetFloat("fog_height", fogHeight);
        }
        else
        {
            Utility.Console.Log("WARNING: NO MATERIAL ON SKYDOME");
        }
    }
}
