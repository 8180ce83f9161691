/*
 * Animates lightning between crystals with a LineRenderer: a coroutine picks two distinct
 * crystals, or with chargeCoreChance percent odds the core spawn point as the end, jitters the
 * line between them for a short random time, plays sparks at both ends, then waits a randomized
 * delay. The crystal list is rebuilt from the children of crystals when updateCrystals is set, and
 * autoLoop starts the loop once per idle cycle. When chargeCoreChance is 100, the loop
 * instantiates megaCore once and gives its ProtoniumCoreController a reference back here.
 * DoneCharging stops the loop; ResetCrystals removes the core and rearms the cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProtoniumCoreSpawnEffect : MonoBehaviour {

    #region Public Fields
    public Transform coreSpawnLocation;
    public GameObject megaCore;
    public GameObject crystals;
    public LineRenderer electricity;

    public Transform[] crystalLocations;
    /// <summary>
    /// Charge needs at least two entries, since the end crystal is chosen from the others.
    /// </summary>
    public List<Transform> crystalTransforms;

    [Range(3, 30)]
    public int detail = 9;

    [Range(0, 1)]
    public float amplitude = 0.658f;

    [Range(0, 3)]
    public float staticDelay = 1.84f;

    [Range(0, 100)]
    public int chargeCoreChance = 15;

    public bool autoLoop;
    /// <summary>
    /// Set when the loop starts and cleared only by ResetCrystals, so autoLoop starts one loop per
    /// reset.
    /// </summary>
    private bool isIdle;

    public ParticleSystem hitCore;
    /// <summary>
    /// Needs at least two systems: index 0 sits at the bolt's start and index 1 at its end.
    /// </summary>
    public ParticleSystem[] crystalSparks;

    private GameObject currentCore;

    public bool updateCrystals;
    public List<Material> crystalMaterials;

    public float crystalGlow = 0.2f;
    
    #endregion Public Fields

    #region Mono overrides

	// Update is called once per frame
	private void Update () {
        if (updateCrystals)
        {
            updateCrystals = false;

            crystalMaterials = new List<Material>();
            crystalTransforms = new List<Transform>();

            crystalLocations = crystals.GetComponentsInChildren<Transform>();

            for (int i = 0; i < crystalLocations.Length; i++)
            {
                // GetComponentsInChildren includes the root's own Transform, which is skipped here
                // as element 0.
                if (i > 0)
                {
                    crystalTransforms.Add(crystalLocations[i]);
                    // Each child crystal needs a Renderer, or this line fails.
                    crystalMaterials.Add(crystalLocations[i].GetComponent<Renderer>().sharedMaterial);
                }
            }
        }

        if(autoLoop && !isIdle)
        { 
            isIdle = true;

            if(currentCore)
                Destroy(currentCore);

            StopAllCoroutines();
            StartCoroutine(Charge());
        }
	}

    #endregion Mono overrides

    #region Public methods
    /// <summary>
    /// Update the LineRenderer's position to a random crystal
    /// </summary>
    private void ElectricityPosition()
    {
        // Draws one static bolt from a random crystal to the core spawn point, with jitter on all
        // axes in both directions.
        int vertexCount = Random.Range(3, detail);
        electricity.SetVertexCount(vertexCount);

        Vector3 startPosition = crystalTransforms[Random.Range(0, crystalTransforms.Count)].position;

        for (int i = 0; i < vertexCount; i++)
        {
            if (i == 0)
            {
                electricity.SetPosition(i, startPosition);
            }
            else if (i == vertexCount - 1)
            {
                electricity.SetPosition(i, coreSpawnLocation.position);
            }
            else
            {
                // Interior vertices sit at i / vertexCount along the line; with 4 vertices they
                // are at 0.25 and 0.5 before the endpoint.
                Vector3 pos = Vector3.Lerp(startPosition, coreSpawnLocation.position, (1f / vertexCount) * i);
                pos += new Vector3(
                    Random.Range(-amplitude, +amplitude),
                    Random.Range(-amplitude, +amplitude),
                    Random.Range(-amplitude, +amplitude)
                );

                electricity.SetPosition(i, pos);
            }
        }
    }

    /// <summary>
    /// Generate the LineRenderer's vertex positions
    /// </summary>
    private IEnumerator Charge()
    {
        bool spawnedCore = false;

        while(isIdle)
        {
            //set how many vertices this Line Renderer will hold.
            int vertexCount = Random.Range(3, detail);
            electricity.enabled = true;
            electricity.SetVertexCount(vertexCount);

            //pick any random crystal to start chain
            int startCrystal = Random.Range(0, crystalTransforms.Count);

            //get crystalIndexes
            List<int> crystalIndexes = new List<int>();
            for (int i = 0; i < crystalTransforms.Count; i++)
            {
                if (i != startCrystal)
                    crystalIndexes.Add(i);
            }

            //pick a random end crystal
            int endCrystal = crystalIndexes[Random.Range(0, crystalIndexes.Count)];

            //start positon
            Vector3 startPosition = crystalTransforms[startCrystal].position;
            Vector3 endPosition = Vector3.zero;

            // A roll of 0 to 99 below the chance hits the core, so 15 covers 15 of the 100 values.
            int playEndBrightness = Random.Range(0, 100);

            if (playEndBrightness < chargeCoreChance)
            {
                endPosition = coreSpawnLocation.position;

                //play the fun hit
                hitCore.Play();
            }
            else
            {
                endPosition = crystalTransforms[endCrystal].position;
            }

            crystalSparks[0].transform.position = startPosition;
            crystalSparks[1].transform.position = endPosition;

            foreach (ParticleSystem ps in crystalSparks)
            {
                ps.Play();
            }

            // spawnedCore limits this to one instance per run of the coroutine.
            if(chargeCoreChance == 100 && !spawnedCore)
            {
                spawnedCore = true;

                currentCore = Instantiate(megaCore, coreSpawnLocation.position, Quaternion.identity);
                currentCore.transform.localScale.Set(0f, 0f, 0f);

                ProtoniumCoreController coreController = currentCore.GetComponent<ProtoniumCoreController>();

                // Gives the spawned core a way to call back into this effect.
                coreController.McSpawnEffect = this;

                currentCore.SetActive(true);

                
            }

            float time = 0f;
            // Each bolt lasts 0.1 to 0.35 seconds, with interior vertices re-jittered every frame.
            float randomTime = Random.Range(0.1f, 0.35f);

            while (time < randomTime)
            {
                for (int i = 0; i < vertexCount; i++)
                {
                    if (i == 0)
                    {
                        electricity.SetPosition(i, startPosition);
                    }
                    else if (i == vertexCount - 1)
                    {
                        electricity.SetPosition(i, endPosition);
                    }
                    else
                    {
                        Vector3 pos = Vector3.Lerp(startPosition, endPosition, (1f / vertexCount) * i);
                        // Vertical jitter is only upward, so bolts arc above the straight line.
                        pos += new Vector3(
                            Random.Range(-amplitude, amplitude),
                            Random.Range(0, amplitude),
                            Random.Range(-amplitude, amplitude)
                        );

                        electricity.SetPosition(i, pos);
                    }
                }

                time += Time.deltaTime;

                yield return null;
            }

            //delay the sequence of beam firing
            electricity.enabled = false;

            yield return new WaitForSeconds(Random.Range(staticDelay * 0.5f, staticDelay * 1.5f));
        }
    }

    public void DoneCharging()
    {
        // isIdle stays true, so autoLoop does not restart the loop until ResetCrystals runs.
        StopAllCoroutines();
        electricity.enabled = false;
    }

    public void ResetCrystals()
    {
        if (currentCore)
            Destroy(currentCore);

        // Restoring 15 means the core is not spawned again until the chance is raised back to 100.
        chargeCoreChance = 15;
        // Clearing isIdle lets Update restart Charge on the next frame when autoLoop is on.
        isIdle = false;
        electricity.enabled = true;
    }

    #endregion Public methods
}
