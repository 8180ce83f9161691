/*
 * Swaps the renderer between its own material and a cloak material on a repeating timer. Every
 * frame Update writes dissolve into the shader's _Dissolve and moves it one unit per second,
 * toward -speed while cloaking and toward +speed otherwise. Wait flips the cloaking flag, swaps
 * the materials and then starts itself again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cloaktest : MonoBehaviour
{

    public Material cloakMat;
    public Material currentMat;

    public Renderer rend;
    float dissolve = 0.6f;
    public float speed = 0.3f;

    public bool cloaking = true;

    public int timedelay = 5;

    // Use this for initialization
    void Awake()
    {

        Debug.Log("CLOAKINGSS");

        rend = GetComponent<Renderer>();
        currentMat = rend.material;

        StartCoroutine("Wait");

    }

    // Update is called once per frame
    void Update()
    {
        rend.material.SetFloat("_Dissolve", dissolve);

        if (cloaking) {
            dissolve -= Time.deltaTime;
            if (dissolve < -speed)
            {
                dissolve = -speed;
            }
        } else {
            dissolve += Time.deltaTime;
            if(dissolve > speed)
            {
                dissolve = speed;
            }
        }

    }
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(timedelay);
        Debug.Log("CLOAKING");
        if (rend.material == currentMat)
        {
            rend.material = cloakMat;
            cloakMat = rend.material;
            dissolve = speed;
            cloaking = true;
        }
        else
        {
            cloaking = false;
            // Waiting speed*2 matches the ramp time: with speed 0.3, dissolve climbs from -0.3 to
            // 0.3 in 0.6 s, and only then does the original material return.
            yield return new WaitForSeconds(speed*2);
            rend.material = currentMat;
        }
        StartCoroutine("Wait");
    }
}
