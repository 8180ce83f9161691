/*
 * The explosion that plays over the losing team's base at the end of a battle: the effect sits at
 * offsetFromBase from the base, carries the base root that takes the team's colours, plays its
 * particle systems and calls back once duration seconds have passed.
 */
using System;
using System.Collections;
using UnityEngine;

public sealed class SupernovaEffect : MonoBehaviour
{
    public Vector3 offsetFromBase;
    public GameObject baseRoot;
    public float duration;

    public void StartEffect(int team, Action onComplete)
    {
        ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < particleSystems.Length; i++)
        {
            particleSystems[i].Play();
        }
        StartCoroutine(CompleteAfterDuration(onComplete));
    }

    IEnumerator CompleteAfterDuration(Action onComplete)
    {
        yield return new WaitForSeconds(duration);
        onComplete();
    }
}
