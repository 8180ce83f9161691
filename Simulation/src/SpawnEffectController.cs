/*
 * Plays a two-phase spawn animation as a coroutine. In phase one, a line beam and a lens flare
 * descend, and the blast and rays start near its end. In phase two, a sphere grows and dissolves
 * and rings play, while the flare swells and fades and the beam retracts. The caller's callback
 * fires once, just past a quarter of phase two. Start must run first to cache the camera and the
 * sphere renderer, and the finished effect deactivates the whole GameObject.
 */
using UnityEngine;
using System.Collections;
using System;

public class SpawnEffectController : MonoBehaviour
{
	public Transform spawnSphere ;
	private Renderer spawnSphereRenderer;
	public ParticleSystem spawnRays;
	public ParticleSystem spawnRings ;
	public ParticleSystem spawnBlast ;
	public LensFlare spawnLensFlare;
	public LineRenderer spawnBeam ;

	bool isSpawning ; // If the Spawn Effect is running or not
	public float beamDuration = 1.0f; // How long the intro beam will last
	public float beamRetractSpeed = 2.0f; // If this is higher than 1.0f the player will appear before the first stage is over.
	public float effectDuration = 2.0f; // How long the whole effect will look before dissipating.


	Vector3 position ;

	Camera mainCam ;
	public float lensFlareStartSize = 0.2f;
	public float lensFlareMaxSize = 1.0f;
	public float beamStartHeight = 50f;
	Color colorWhite = Color.white;
	Color colorClear = new Color(1,1,1, 0);

	// for lens flare dim
	public float distance = 800.0f;
	/// <summary>
	/// Dims the flare per unit of squared camera distance past distance; for example, a squared
	/// distance of 1800 gives 1 - 1000 * 0.0001 = 0.9.
	/// </summary>
	float modifier = 0.0001f;

	void Start()
	{
		spawnLensFlare.enabled = false;
		mainCam = Camera.main;
		spawnSphereRenderer = spawnSphere.GetComponent<Renderer>();
	}

	public void StartSpawnEffect(float _objScale, Action _onComplete)
	{
		// Calls made while an effect runs are dropped along with their callbacks, because the flag
		// clears only when phase two ends.
		if (isSpawning == false)
		{
			isSpawning = true;
			StartCoroutine(SpawnEffect(_objScale, _onComplete));
		}
	}

	IEnumerator SpawnEffect (float _objScale, Action _onComplete)
	{
		float timer = 0f;
		float pos = 0f;

		position = transform.position;
		Vector3 beamStart = position + Vector3.up * beamStartHeight;

		spawnBeam.SetPosition(0, new Vector3(0, beamStart.y, 0));
		spawnBeam.SetPosition(1, Vector3.zero);
		Vector3 beamEnd = position - Vector3.up*5;

		spawnBeam.SetColors(colorClear, colorWhite);
		spawnLensFlare.enabled = true;
		spawnLensFlare.brightness = lensFlareStartSize;
		float distScale = 1.0f;
		float distance1 = 0f;

		bool playEndBlast = false;
		// Phase 1, wait for the beam to finish its first stage
		while (timer < beamDuration)
		{
			timer += Time.deltaTime;
			pos = timer / beamDuration;

			if (mainCam)
			{
				// This is a squared distance, so the default threshold of 800 is about 28.3 units
				// away.
				distance1 = (mainCam.transform.position - transform.position).sqrMagnitude;
			}
			else
			{
				Utility.Console.Log("Error:: No Main Camera");
			}
			if ( distance1 > this.distance)
			{
				distScale = 1f - ((distance1 - this.distance)*modifier);
			}
			else
			{
				distScale = 1f;
			}
			spawnLensFlare.transform.position = Vector3.Lerp(beamStart, position, pos);
			spawnLensFlare.brightness = lensFlareMaxSize * distScale * 0.5f;
			spawnBeam.SetPosition(1, new Vector3(0f, Mathf.Lerp(beamStart.y, beamEnd.y, pos)));

			// The flag makes the blast and rays start only once, at 90% of beamDuration.
			if (timer/beamDuration > 0.9f && !playEndBlast)
			{
				playEndBlast = true;
				spawnBlast.Play();
				spawnRays.Play();
			}

			yield return null;
		}

		timer = 0f;
		pos = 0f;

		bool flag = false;
		bool flag1 = false;
		Vector3 size = Vector3.one * _objScale;

		spawnRings.startLifetime = effectDuration * 0.5f;
		// For example, an _objScale of 2 gives a ring start size of 2 * 1.5 * 0.05 = 0.15.
		spawnRings.startSize = _objScale * 1.5f * 0.05f;

		spawnBlast.startLifetime = effectDuration * 0.75f;
		//Starting setting for the sphere materials
		spawnSphereRenderer.material.SetFloat("_DissolveAmount", 1.0f);

		spawnRings.Play ();

		// Phase 2, when the beam retracts the lens flare will enlarge and the spawn circle will start ( and fade out )
		while (timer < effectDuration)
		{
			timer += Time.deltaTime;

			pos = timer / effectDuration;
			if (mainCam)
			{
				distance1 = (mainCam.transform.position - transform.position).sqrMagnitude;
			}
			else
			{
				Utility.Console.LogError("Error:: No Main Camera");
			}
			if ( distance1 > this.distance)
			{
				distScale = 1f - ((distance1 - this.distance)*modifier);
			}
			else
			{
				distScale = 1f;
			}

			// This is for the spawn circle, which should match the object (player) scale quite well
			if (pos <= 0.25f)
			{
				// pos * 4 reaches 1 at pos 0.25, so the sphere grows from nothing to full size in
				// the first quarter.
				spawnSphere.localScale = Vector3.Lerp(Vector3.zero, size, pos*4f);
			}

			spawnLensFlare.brightness = Mathf.Lerp(0f, lensFlareMaxSize * distScale, Mathf.Sin(Mathf.PI * pos));

			if (pos > 0.25f)
			{
				// Lerp clamps t, so dissolve reaches 0 and the scale reaches 1.5 times size at pos
				// 0.5, and both stay there.
				spawnSphereRenderer.material.SetFloat("_DissolveAmount", Mathf.Lerp(1f, 0f, (pos - 0.25f) * 4f));	
				spawnSphere.localScale = Vector3.Lerp(size, size * 1.5f, (pos - 0.25f) * 4f);
				if (!flag1)
				{
					flag1 = true;
					// flag1 limits the callback to the first frame past a quarter; with an
					// effectDuration of 2, that is about 0.5 s in.
					_onComplete();
				}
			}

			// With a beamRetractSpeed of 2, the top point reaches beamEnd and the colour turns
			// clear at pos 0.5, and clamping holds them there.
			spawnBeam.SetPosition(0, new Vector3(0f, Mathf.Lerp(beamStart.y, beamEnd.y, pos*beamRetractSpeed)));
			Color c = Color.Lerp(colorWhite, colorClear, pos * beamRetractSpeed);
			spawnBeam.SetColors(colorClear, c);

			if (timer/effectDuration > 0.5f && !flag)
			{
				flag = true;
				spawnRays.Stop();
			}
			yield return null;
		}

		//Stop
		spawnRings.Stop();
		spawnRays.Stop();

		// Done
		isSpawning = false;
		// The object must be re-enabled before another StartSpawnEffect can start the coroutine.
		gameObject.SetActive(false);
	}
}
