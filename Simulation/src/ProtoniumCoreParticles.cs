/*
 * Drives a particle burst with coroutines: each particle is scattered upward from the parent's
 * position, then steered toward a robot rigidbody's center of mass or a drop-off point, and while
 * picked up it keeps orbiting the robot until released. All particle state lives in the shared
 * points array, which each coroutine edits by its own index and which Update pushes into
 * coreParticles every frame once a pickup has started. Start must run before PickedUp, because the
 * launch reads the cached parent transform and main camera. Setting IsPickedUp to false ends
 * orbiting and sends particles down the drop-off path, after which they are killed.
 */
using UnityEngine;
using System.Collections;

public class ProtoniumCoreParticles : MonoBehaviour {

    public ProtoniumCoreController tempCoreEffect;
    /// <summary>
    /// Inspector trigger: Update clears it on the next frame, starts a pickup and shrinks
    /// tempCoreEffect's sphere, so each tick fires the effect once.
    /// </summary>
    public bool playEffect;

	public ParticleSystem coreParticles;
    public Color particleColor;
    /// <summary>
    /// Speed cap passed to SmoothDamp while a particle orbits the robot.
    /// </summary>
    public float tempMAXSPEED = 16f;

    public bool resize = true;
    public bool fadeOut = true;
    private Camera mainCam;

    /// <summary>
    /// x is the fraction of the normalized lifetime spent fading in and fading out, and fade-out
    /// begins at y - x; with 0.25 and 1, alpha rises over the first quarter of particleLife and
    /// falls over the last quarter.
    /// </summary>
    public Vector2 fadeInOut = new Vector2(0.25f, 1f);

	public int particleCount = 12;
	public float particleLife = 1f;
	public float particleSize = 1f;
	/// <summary>
	/// Multiplies the per-frame position difference (previous minus new position) to give each
	/// particle's velocity.
	/// </summary>
	public float velocityScale = 2f;

	/// <summary>
	/// Starting wobble size in ParticleController, eased down to 1 over the first two thirds of its
	/// life.
	/// </summary>
	[Range(1, 100)]
	public float amplitude = 3f;

	/// <summary>
	/// Number of half sine cycles over ParticleController's normalized time, since the frequency is
	/// PI times this; 4 gives two full swings.
	/// </summary>
	[Range(1, 10)]
	public int waves = 4;
    
	/// <summary>
	/// Each particle waits a random 0 to launchOffset seconds before it becomes visible and starts
	/// moving.
	/// </summary>
	public float launchOffset = 0.3f;
	public float upwardLife = 0.46f;
	public float upwardHeight = 8f;
	public float upwardAmplitude = 2f;

	public int upwardWaves = 1;

	/// <summary>
	/// Replaced with particleCount entries on every pickup; this one-element placeholder is never
	/// pushed because isUpdatingParticles starts false.
	/// </summary>
	private ParticleSystem.Particle[] points = new ParticleSystem.Particle[1];

    private bool isUpdatingParticles;
    /// <summary>
    /// Ensures the object is reparented under the camera only on the first pickup.
    /// </summary>
    private bool parentedToCamera;
    /// <summary>
    /// Chooses the robot or the drop-off point as each leg's target and keeps the orbit loop alive.
    /// </summary>
    private bool isPickedUp;

    #region Properties

    /// <summary>
    /// Setting this false while particles orbit ends OrbitRobot's loop and sends them to
    /// dropOffPoint.
    /// </summary>
    public bool IsPickedUp
    {
        set { isPickedUp = value; }
    }

    private Vector3 dropOffPoint;
    public Vector3 DropOffPoint
    {
        set { dropOffPoint = value; }
    }

    /// <summary>
    /// Cached in Start; every launch starts from this transform's position, so it must exist before
    /// PickedUp.
    /// </summary>
    private Transform mcParent;
    /// <summary>
    /// Must be assigned before a pickup: its center of mass is read every frame as a target and
    /// orbit center.
    /// </summary>
    public Rigidbody robotRB;
    public Rigidbody RobotRB
    {
        set { robotRB = value; }
    }

    #endregion

    public float orbitDistance = 2f;
    public float orbitVelocity = 0.5f;
    public float orbitSize = 0.35f;

    #region Mono overrides

    void Start()
    {
        mainCam = Camera.main;
        mcParent = transform.parent;
    }

	// Update is called once per frame
	void Update () {
        if (playEffect)
        {
            playEffect = false;
            PickedUp();
            tempCoreEffect.ShrinkCoreSphere();
        }

        // Coroutines only change the structs in points, so nothing reaches the particle system
        // until this call.
        if (isUpdatingParticles)
            coreParticles.SetParticles(points, points.Length);
    }

    #endregion Mono overrides

    #region Public methods

    public void PickedUp()
    {
        SpawnAnimated();
    }

    #endregion Public methods

    /// <summary>
    /// StopAllCoroutines runs first so no earlier coroutine keeps steering entries of the freshly
    /// allocated array.
    /// </summary>
    private void SpawnAnimated()
    {
        //stop any other pick-up anims
        StopAllCoroutines();

        //re-initialize points
        points = new ParticleSystem.Particle[particleCount];

        //start updating points
        isUpdatingParticles = true;

        //start launching the points
        StartParticles();
    }

    private void StartParticles()
    {
        //we are picked up
        isPickedUp = true;

        //initialize points
        for (int i = 0; i < points.Length; i++)
        {
            //set particle properties
            points[i].position = mcParent.position;
            // Clear color hides each particle until its launch delay in InitialBlast ends.
            points[i].color = Color.clear;
            points[i].size = particleSize;

            //launch it on a trajectory from the core's position
            StartCoroutine(InitialBlast(i, mcParent.position));
        }

        //we should be the child of the main camera
        if (mainCam != null && !parentedToCamera)
        {
            //no more parenting
            parentedToCamera = true;

            //reparent our particle to the main camera.
            transform.parent = mainCam.transform;
            transform.localScale = Vector3.one;
            transform.rotation = Quaternion.identity;
            transform.localPosition = Vector3.zero + (Vector3.forward * 40f);
        }
    }

    /// <summary>
    /// Launch them off in a random upward direction, then towards their destination
    /// </summary>
    private IEnumerator InitialBlast(int a, Vector3 b)
    {
        float fTimer = 0;
        float fTime = 0;

        Vector3 vOffset = Vector3.zero;

        // Each axis gets a random sign, then a magnitude from 0.5 to 1.5, so bursts differ per
        // particle.
        float fRandXAxis = Random.Range(0, 2) != 0 ? -1 : 1;
        float fRandYAxis = Random.Range(0, 2) != 0 ? -1 : 1;
        float fRandZAxis = Random.Range(0, 2) != 0 ? -1 : 1;

        //add a random burst to this particle
        fRandXAxis *= Random.Range(0.5f, 1.5f);
        fRandYAxis *= Random.Range(0.5f, 1.5f);
        fRandZAxis *= Random.Range(0.5f, 1.5f);

        // With upwardWaves 1 the sine goes 0, 1, 0 once across the upward leg.
        float fFrequency = Mathf.PI * upwardWaves;

        Vector3 vForce = Vector3.zero;

        float fAmplitude = upwardAmplitude * 0.5f;

        Vector3 vStartPosition = b;
        // Y uses the absolute value so the end point is always above the start; factors (-1.2,
        // -0.7, 0.9) with height 8 give an offset of (-9.6, 5.6, 7.2).
        Vector3 vEndPosition = vStartPosition + new Vector3(fRandXAxis, Mathf.Abs(fRandYAxis), fRandZAxis) * upwardHeight;

        yield return new WaitForSeconds(Random.Range(0f, launchOffset));

        points[a].color = particleColor;
        points[a].size = particleSize;

        bool bCaptured = false;
        Vector3 vCapturedPosition = Vector3.zero;
        Vector3 vTarget = Vector3.zero;

        while (fTime <= upwardLife)
        {
            Vector3 vCurrentPosition = points[a].position;

            // Normalized time is taken before the increment, so the first frame uses 0 and the
            // loop ends just past 1.
            fTimer = fTime / upwardLife;

            fTime += Time.deltaTime;

            float sin = Mathf.Sin(fTimer * fFrequency);
            vOffset = new Vector3(sin * fRandXAxis, sin * fRandYAxis, sin * fRandZAxis);
            vOffset = Vector3.Lerp(vOffset, Vector3.zero, fTimer);

            // Mathf.Lerp clamps its t, so the amplitude reaches 1 at fTimer 2/3 and stays there.
            fAmplitude = Mathf.Lerp(upwardAmplitude, 1, fTimer * 1.5f);

            // For the first 80% the particle slerps toward the raised end point with a fading
            // wobble; Slerp treats positions as vectors from the world origin.
            if (fTimer < 0.8f)
            {
                points[a].position = Vector3.Slerp(vStartPosition + vOffset * fAmplitude, vEndPosition, fTimer);
            }
            else
            {
                //remember where the particle was when it turned towards its destination
                if (!bCaptured)
                {
                    bCaptured = true;
                    vCapturedPosition = points[a].position;
                }

                // The blend factor fTimer - 0.8 only grows to about 0.2, so the particle covers
                // part of the way here; at fTimer 0.9 it is 0.1.
                if (isPickedUp)
                    vTarget = Vector3.Slerp(vEndPosition + vOffset * fAmplitude, robotRB.worldCenterOfMass, fTimer - 0.8f);
                else
                    vTarget = Vector3.Slerp(vEndPosition + vOffset * fAmplitude, dropOffPoint, fTimer - 0.8f);

                points[a].position = Vector3.Slerp(vCapturedPosition, vTarget, fTimer - 0.8f);
            }

            vForce = vCurrentPosition - points[a].position;
            points[a].velocity = vForce * velocityScale;

            yield return null;
        }

        // Hands the particle off from wherever it ended up, so the next leg starts without a jump.
        StartCoroutine(ParticleController(a, points[a].position));
    }

    /// <summary>
    /// Animate the particle based on Position
    /// </summary>
	private IEnumerator ParticleController(int a, Vector3 b)
	{
		// Lerps from the fixed start position to a target re-read each frame, fading and
		// shrinking, then either orbits or removes the particle.
		float timer = 0f;
        float time = 0f;
		
        Vector3 tempForce = Vector3.zero;
		
        // Transparent copy of particleColor used as the fade endpoint.
        Color newColor = particleColor;
			newColor.a = 0f;
			
        // Resizing ends at a quarter of the starting size.
        float tempSize = particleSize * 0.25f;
        float sin;

        points[a].color = particleColor;
		
        float _amplitude = amplitude;
			
        float _frequency = Mathf.PI * waves;
			
        Vector3 _offset = Vector3.zero;

        Vector3 destinationPosition = Vector3.zero;
				
		// Plain ±1 signs per axis, unlike the scaled random factors in InitialBlast.
		int randXAxis = Random.Range(0, 2) != 0 ? -1 : 1;
		int randYAxis = Random.Range(0, 2) != 0 ? -1 : 1;
		int randZAxis = Random.Range(0, 2) != 0 ? -1 : 1;

        while (timer <= particleLife)
		{
            Vector3 currentPosition = points[a].position;
			
            time = timer / particleLife;

            timer += Time.deltaTime;

            sin = Mathf.Sin(time * _frequency);

            _offset = new Vector3(sin * randXAxis, sin * randYAxis, sin * randZAxis);

            _offset = Vector3.Lerp(_offset, Vector3.zero, time);
			
            _amplitude = Mathf.Lerp(amplitude, 1, time * 1.5f);



            // Re-reading the target every frame lets the particle follow a moving robot.
            if (isPickedUp)
            {
                destinationPosition = robotRB.worldCenterOfMass;
            }
            else
            {
                destinationPosition = dropOffPoint;
            }

            // At time 1 the offset has faded to zero, so the particle lands on the target itself.
            points[a].position = Vector3.Lerp(b, destinationPosition + _offset * _amplitude, time);

            tempForce = currentPosition - points[a].position;
            points[a].velocity = tempForce * velocityScale;
			
			
			// fade-in
			if(fadeOut && time < fadeInOut.x)
            {
                points[a].color = Color.Lerp(newColor, particleColor, time * 4);
            }
            // fade-out
            else if ((fadeOut && time > fadeInOut.y - fadeInOut.x))
            {
				points[a].color = Color.Lerp(particleColor, newColor, (time - (fadeInOut.y - fadeInOut.x)) / fadeInOut.x);
            }
			
			// size between start and finish
			if(resize)
				points[a].size = Mathf.Lerp(particleSize, tempSize, time);
			
             yield return null;
        }

        // Picked-up particles keep living in the orbit; otherwise a negative lifetime marks the
        // particle dead for the next push in Update.
        if (isPickedUp)
        {
            StartCoroutine(OrbitRobot(a));
        }
        else
        {
            //kill particle
            points[a].lifetime = -1f;
        }
    }

    /// <summary>
    /// Orbit around the robot
    /// </summary>
    private IEnumerator OrbitRobot(int a)
    {
        Vector3 currentPos = Vector3.zero;
        Vector3 tempForce = Vector3.zero;

        points[a].color = particleColor;
        points[a].size = orbitSize;

        float time = 0;
        float timer = 0;

        Vector3 orbitPoint = Random.Range(0, 2) == 1 ? Vector3.left : Vector3.right;
        Vector3 orbitPoint2 = Random.Range(0, 2) == 1 ? Vector3.forward : Vector3.back;

        // Offsets orbitDistance on every axis from the particle's position; distance 2 with left
        // and back gives (-2, 2, -2).
        Vector3 endPos = points[a].position + new Vector3(orbitPoint.x * orbitDistance, orbitDistance, orbitPoint2.z * orbitDistance);

        //tween to the player
        while (timer < 2f)
        {
            currentPos = points[a].position;

            time = timer / 2;

            timer += Time.deltaTime;
            points[a].position = Vector3.Lerp(robotRB.worldCenterOfMass, endPos, time);

            tempForce = currentPos - points[a].position;
            points[a].velocity = tempForce * velocityScale;

            yield return null;
        }

        Vector3 newOffset = Vector3.zero;
        float orbitAngle = 0f;
        float orbitSpeed = Mathf.PI * 0.4f;
        // Random per-axis frequencies from -2.5 to 2.5 give each particle its own looping path
        // around the robot.
        Vector3 frequency = new Vector3(Random.Range(-2.5f, 2.5f), Random.Range(-2.5f, 2.5f), Random.Range(-2.5f, 2.5f));

        Vector3 velocity = Vector3.zero;

        //infinitely move to the player's current position
        while (isPickedUp)
        {
            currentPos = points[a].position;

            orbitAngle += orbitSpeed * Time.deltaTime;

            float x = Mathf.Cos(orbitAngle * frequency.x) * orbitDistance;
            float y = Mathf.Sin(orbitAngle * frequency.y) * orbitDistance;
            float z = Mathf.Sin(orbitAngle * frequency.z) * orbitDistance;

            newOffset = new Vector3(robotRB.worldCenterOfMass.x + x, robotRB.worldCenterOfMass.y + y, robotRB.worldCenterOfMass.z + z);

            // SmoothDamp keeps velocity between frames, with 0.3 seconds smoothing and
            // tempMAXSPEED as the cap.
            points[a].position = Vector3.SmoothDamp(points[a].position, newOffset, ref velocity, 0.3f, tempMAXSPEED);

            tempForce = currentPos - points[a].position;
            // The orbit uses orbitVelocity rather than velocityScale for the emitted velocity.
            points[a].velocity = tempForce * orbitVelocity;

            yield return null;
        }

        //move it to its dropOff position
        StartCoroutine(ParticleController(a, points[a].position));
    }
}
