/*
 * Drives the visible life of a collectible energy core. PlaceCoreOnGround shows it and grows it
 * in. It then floats and shoots electric arcs at robots that stay in its trigger.
 * AttachCoreToPlayer flies it into a robot while a trail follows, and DespawnCore shrinks it away
 * in place. The corePickedUp flag is the shared state that ends floating and arcs and zeros the
 * flare. Because entries of particles are used by fixed index up to 4, that array needs at least
 * five entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.ES.Legacy;
using Fabric;

public class ProtoniumCoreController : MonoBehaviour, IComponent
{
	//ranges for the area shooting electricity
	public Vector2 coreDistance;

	//mask for layers of robots if we have a mc, and no one's picked us up yet
	public LayerMask robotLayer;
	//temp drop layers
	public LayerMask tempDropCoreLayers;

	//the trail to the droppoff point while we're picked up
	public ProtoniumCoreTrailFollower pickedUpTrail;

	//particles for when we're on the ground
	public ProtoniumCoreParticles mcParticles;

	//array of shit
	public ParticleSystem[] particles;

	//extra particles for the animation that plays when you reach the dropoff point
	private ProtoniumCoreSpawnEffect mcSpawnEffect;
	public ProtoniumCoreSpawnEffect McSpawnEffect { get { return mcSpawnEffect; } set { mcSpawnEffect = value; } }

	//the trail that shortens as you approach the dropoff point
	public Animation trailEffect;

	//lens flare
	public LensFlare mcFlare;

	//are we closest point, or center point of bounds
	public bool closestPoint = true;

	//our collider for trigger area
	public Collider colTrigger;

	//the tem test range
	public float tempTestRange = 40f;
	//test move range 
	public float testMoveRange = 0.5f;
	/// <summary>
	/// Maximum random offset of each middle arc vertex: from -amplitude to +amplitude on x and z,
	/// and from 0 to +amplitude on y.
	/// </summary>
	public float amplitude = 0.64f;

	//static settings of electricity
	public LineRenderer electricity;
	/// <summary>
	/// True while a ShootElectricity coroutine runs, so OnTriggerStay starts only one at a time.
	/// </summary>
	private bool electricityIsOn;
	/// <summary>
	/// The pause between bolts is a random value from half to one and a half times this.
	/// </summary>
	public float staticDelay;

	//main camera reference for flare intensity control
	private Camera mainCam = null;

	//reference to the core sphere we use for scaling and flare brightness
	private Transform mcSphere = null;
	private Rigidbody mcRigidBody = null;

	/// <summary>
	/// Set by AttachCoreToPlayer and at the end of ShrinkCore, and cleared at the end of GrowCore.
	/// While it is true, floating, arcs and the distance-based flare all stop.
	/// </summary>
	private bool corePickedUp = false;

	//list of all the targets in electricity
	private FasterList<Bounds> _targetBounds = new FasterList<Bounds>();
	/// <summary>
	/// Index i here matches index i in _targetBounds, and every add and removal touches both lists.
	/// The hash set below only guards against adding a robot twice.
	/// </summary>
	private FasterList<Rigidbody> _electricityTargets = new FasterList<Rigidbody>();

	//hashset of already found targets
	private HashSet<Rigidbody> _alreadyFoundElectricityTargets = new HashSet<Rigidbody>();

	/// <summary>
	/// Range of arc vertex counts. The integer Random.Range excludes its upper value, so 5 and 10
	/// give 5 to 9 vertices.
	/// </summary>
	public Vector2 minMaxPoints = new Vector2(5f, 10f);

	public float flareBrightness = 0.75f;
	/// <summary>
	/// Scales the squared camera distance into the flare fade in Update.
	/// </summary>
	private float fadeFactor = 0.0003f;

	private void OnDestroy()
	{
		if(mcParticles != null && mcParticles.gameObject != null)
		{
			Destroy(mcParticles.gameObject);
		}
		if(pickedUpTrail != null)
		{
			Destroy(pickedUpTrail.gameObject);
		}
	}

	/// <summary>
	/// Replaces any inspector value of robotLayer with the Player and Enemy layers. It then hides
	/// the core, which stays hidden until PlaceCoreOnGround activates it.
	/// </summary>
	void Start () 
	{
		//setting layer here as to not generate garbage
		robotLayer = (1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("Enemy")); 
		mainCam = Camera.main;
		mcSphere = mcFlare.transform;
		mcRigidBody = GetComponent<Rigidbody>();

		gameObject.SetActive(false);
	}

	void Update () 
	{
		//change the core glow based on how far away you are
		if(mcFlare != null && mainCam != null && !corePickedUp)
		{
			var d = (mainCam.transform.position - mcFlare.transform.position).sqrMagnitude;
			// Mathf.Lerp clamps t to the range 0 to 1. At 30 units d is 900, t is 0.27 and
			// brightness is about 0.74. From about 57.7 units on (d of 3333 or more), brightness
			// stays at 0.05.
			mcFlare.brightness = Mathf.Lerp(1f, 0.05f, d * fadeFactor);
		}

		if(corePickedUp && mcFlare.brightness > 0f)
		{
			mcFlare.brightness = 0f;
		}
	}

	public void PlaceCoreOnGround(Vector3 pos)
	{
		//activate
		gameObject.SetActive(true);

		Transform t = gameObject.transform;

		t.position = pos;

		//reset the sphere position
		mcSphere.localPosition = Vector3.zero;

		//init the particles
		mcParticles.DropOffPoint = t.position;
		mcParticles.IsPickedUp = false;

		//clear the trail to the drop off point
		pickedUpTrail.ClearTarget();
		pickedUpTrail.gameObject.SetActive(false);

		//start the growing animation
		StartCoroutine(GrowCore(2f));
	}

	public void AttachCoreToPlayer(Rigidbody robotRB)
	{
		// Set first, so LevitateCore, ShootElectricity and the flare fade in Update stop on their
		// next check.
		corePickedUp = true;
		//set trigger off
		colTrigger.enabled = false;

		//tell mcParticles to set the values
		mcParticles.RobotRB = robotRB;

		//stop these particles
		particles[1].Stop();
		particles[2].Stop();

		//spawn the points scorer from the sphere
		particles[3].Play();

		//get the bounds
		var bounds = GetRobotBounds(robotRB.transform);

		//set the animation to the same bounds
		Animation trailAnimation = trailEffect.GetComponent<Animation>();
		AnimationState agh = trailAnimation["ParticleAnim"];

		var sizeOfBounds = SizeOfBounds(bounds);
		// SizeOfBounds returns 0 to 8, so bigger robots start the frozen trail animation at a
		// later frame.
		agh.time = (sizeOfBounds>0? sizeOfBounds : 0);

		//the animation is frozen
		agh.speed = 0.0001f;
		trailAnimation.Play("ParticleAnim");

		//set the pickedup trail up
		pickedUpTrail.SetTarget(robotRB);
		pickedUpTrail.gameObject.SetActive(true);

		//decrease the core
		StartCoroutine(ShrinkCore(1f, robotRB));

		mcParticles.PickedUp();
	}

	/// <summary>
	/// Shrinks the core where it stands, with no robot to fly to. It also empties the target lists,
	/// which ends any running arc loop at its next check.
	/// </summary>
	public void DespawnCore()
	{
		//decrease the core
		StartCoroutine(ShrinkCore(2f, null));

		mcParticles.IsPickedUp = false;

		//clear lists
		_targetBounds.Clear();
		_electricityTargets.Clear();
		_alreadyFoundElectricityTargets.Clear();

		//set the pickedup trail up
		pickedUpTrail.ClearTarget();
		pickedUpTrail.gameObject.SetActive(false);
	}

	//gradually grow the core in
	IEnumerator GrowCore(float timeOfLerp)
	{
		//hide the particles
		foreach(var particle in particles)
		{
			particle.Stop();
		}

		float timer = 0f;

		Vector3 startPos = Vector3.zero;
		// The sphere scales from 0 to 2 on every axis while the flare rises to flareBrightness. On
		// the last frame timer can pass timeOfLerp, but both Lerp calls clamp t at 1.
		Vector3 endpos = Vector3.one * 2f;

		while(timer < timeOfLerp)
		{
			timer += Time.deltaTime;

			//lerp the core and flare
			var t = timer / timeOfLerp;

			mcSphere.localScale = Vector3.Lerp(startPos, endpos, t);
			mcFlare.brightness = Mathf.Lerp(0f, flareBrightness, t);

			yield return null;
		}

		//activate particles
		particles[1].Play();
		particles[2].Play();

		if(mcSpawnEffect != null)
		{
			mcSpawnEffect.DoneCharging();
		}

		//set the trigger back on
		corePickedUp = false;

		StartCoroutine(LevitateCore());

		// Re-enabling the trigger only after growth means OnTriggerStay finds robots only once the
		// core is full size.
		colTrigger.enabled = true;
	}

	//slowly move the core up and down
	IEnumerator LevitateCore()
	{
		float tempInc = 0f;

		Vector3 startPos = mcSphere.localPosition;

		float inc = 0f;
		bool isGoingUp = true;

		// inc climbs from 0 to 1 and falls back at one unit per second, so one up-and-down cycle
		// takes about 2 seconds.
		while(!corePickedUp)
		{
			// Keeps the rigidbody awake every frame, because a sleeping rigidbody stops receiving
			// OnTriggerStay.
			mcRigidBody.WakeUp();

			if(inc < 1f && isGoingUp)
			{
				inc += Time.deltaTime;
			}
			else
			{
				isGoingUp = false;
				inc -= Time.deltaTime;
			}

			if(inc <= 0f)
			{
				isGoingUp = true;
			}

			// SmoothStep eases the turnarounds. The offset spans -0.2 to +0.2 around the starting
			// local height: inc 0.5 gives 0 and inc 1 gives +0.2.
			tempInc = Mathf.Lerp(-0.2f, 0.2f, Mathf.SmoothStep(0f, 1f, inc));

			mcSphere.localPosition = new Vector3(startPos.x, startPos.y + tempInc, startPos.z);

			yield return null;
		}
	}

	void OnTriggerStay(Collider other)
	{
		// Turns the collider's layer into a single bit and tests it against robotLayer, so only
		// the Player and Enemy layers pass.
		if (((1 << other.gameObject.layer) & robotLayer) != 0)
		{
			var rb = other.attachedRigidbody;

			//only add what's not there
			if (!_alreadyFoundElectricityTargets.Contains(rb))
			{
				// OnTriggerStay fires every frame for every collider of a robot, and the hash set
				// check ensures each rigidbody is added only once.
				_electricityTargets.Add(rb);
				_alreadyFoundElectricityTargets.Add(rb);

				//get the bounds
				_targetBounds.Add(GetRobotBounds(rb.transform));

				// Only the first new target starts the arc loop. Later targets are used by the
				// loop that is already running.
				if(!electricityIsOn)
				{
					electricityIsOn = true;
					StartCoroutine(ShootElectricity());
				}
			}
		}
	}

	private Bounds GetRobotBounds(Transform robot)
	{
		// Starts as an empty box at the origin. The first eligible collider replaces it and later
		// ones are encapsulated. A robot with no eligible collider returns this zero box.
		var bounds = new Bounds(Vector3.zero, Vector3.zero);

		Collider[] cols = robot.GetComponentsInChildren<Collider>();

		if (cols.Length > 0)
		{
			for(int i = 0 ; i < cols.Length ; ++i)
			{
				var col = cols[i];
				//if it's not an invisibility collider
				if(col.gameObject.layer != PhysicsLayers.LayerIndex18)
				{
					if (bounds.size.sqrMagnitude > 0f)
					{
						bounds.Encapsulate(col.bounds);
					}
					else
					{
						bounds = col.bounds;
					}
				}
			}
		}

		return bounds;
	}

	//the shocking things
	IEnumerator ShootElectricity()
	{
		//show electricity
		particles[4].gameObject.SetActive(true);
		electricity.enabled = true;

		// Each pass draws one bolt, drops robots that are out of range and waits. The loop ends
		// once no targets remain or the core is picked up.
		while (_electricityTargets.Count > 0 && !corePickedUp)
		{
			//random point count, 5 - 10
			var pointCount = UnityEngine.Random.Range((int)minMaxPoints.x, (int)minMaxPoints.y);

			//make the electricity have more points
			electricity.SetVertexCount(pointCount);

			//set the first point to the core
			var st = transform.position;

			var endDuration = 0f;
			// Each bolt is redrawn every frame for 0.1 to 0.35 seconds, and each frame it is aimed
			// at a randomly chosen target.
			var lifeDuration = UnityEngine.Random.Range(0.1f, 0.35f);

			//points towards the target
			while (endDuration < lifeDuration)
			{
				//target point
				var nd = Vector3.zero;

				if (_electricityTargets.Count == 0)
				{
					break;
				}

				//closest point, random selected target
				var targetId = UnityEngine.Random.Range(0, _electricityTargets.Count);

				for (int i = 0; i < pointCount; ++i)
				{
					//get target bounds, update the bounds position, get the closest point on the bounds from the core
					var b = _targetBounds[targetId];

					// The bounds were measured when the robot was found. Only their centre moves
					// to the robot's current centre of mass, so their size stays as first
					// recorded.
					b.center = _electricityTargets[targetId].worldCenterOfMass;

					nd = ClosestPoint(b);

					//is this the first point
					if (i == 0)
					{
						electricity.SetPosition(i, st);
					}
					else
					{
						//is it the last point
						if (i == pointCount - 1)
						{
							electricity.SetPosition(i, nd);
							//put the morph target effect on it.
							particles[4].transform.position = nd;
						}
						else
						{
							//randomise the points
							var lerpPoint = Vector3.Lerp(st, nd, 1f / pointCount * i);

							// With 5 vertices, vertex 2 sits 2/5 of the way from the core to the
							// target before this jitter is added.
							lerpPoint += new Vector3(UnityEngine.Random.Range(-amplitude, amplitude), UnityEngine.Random.Range(0f, amplitude), UnityEngine.Random.Range(-amplitude, amplitude));

							electricity.SetPosition(i, lerpPoint);
						}
					}
				}

				endDuration += Time.deltaTime;

				yield return null;
			}

			//check if robot is out of range
			for (int i = 0; i < _electricityTargets.Count; ++i)
			{
				var rb = _electricityTargets[i];

				//is this robot out of range?
				var squaredMagnitude = (rb.position - transform.position).sqrMagnitude;
				// The squared distance is compared with coreDistance.x directly, so that value is
				// a squared range: 100 drops robots beyond 10 units.
				if (squaredMagnitude > coreDistance.x)
				{
					//remove from found set
					_alreadyFoundElectricityTargets.Remove(rb);

					//we need to remove the target at this instant, using unordered remove is fine, but we also need to remove
					//the corresponding target bound
					_electricityTargets.UnorderredRemoveAt(i);
					// Removing at the same index in both lists keeps each rigidbody paired with
					// its bounds.
					_targetBounds.UnorderredRemoveAt(i);
					--i;
				}
			}

			yield return new WaitForSeconds(UnityEngine.Random.Range(staticDelay * 0.5f, staticDelay * 1.5f));
		}

		//hide electricity

		//turn the electricity logic off
		electricity.enabled = false;
		// Clearing the flag lets the next robot that OnTriggerStay finds start a new loop.
		electricityIsOn = false;

		particles[4].gameObject.SetActive(false);
	}

	//calculate the closest point of a collider to the core
	Vector3 ClosestPoint(Bounds bounds)
	{
		// Clamping the core position into the box on each axis gives the nearest point of the box.
		// If the core is inside the box, its own position is returned.
		Vector3 nd = transform.position;

		nd.x = Mathf.Clamp(nd.x, bounds.min.x, bounds.max.x);
		nd.y = Mathf.Clamp(nd.y, bounds.min.y, bounds.max.y);
		nd.z = Mathf.Clamp(nd.z, bounds.min.z, bounds.max.z);

		return nd;
	}

	int SizeOfBounds(Bounds bounds)
	{
		// Takes half the box diagonal, clamps it to 2..6, subtracts 2, truncates and doubles the
		// result. For example, 3.7 gives 1.7, then 1, then 2. Results are even numbers from 0 to
		// 8.
		var maximumValue = (bounds.center - bounds.min).magnitude;

		//clamp between 2 and 6
		maximumValue = Mathf.Clamp(maximumValue, 2f, 6f);

		var cRange = (int)(maximumValue - 2f);

		return cRange * 2;
	}

	//particles need to be triggered for the powerdown effect
	public void ShrinkCoreSphere()
	{
		mcParticles.PickedUp();
	}

	IEnumerator ShrinkCore(float timeOfLerp, Rigidbody robotRB)
	{
		//phase out the particles, except for the silhouette
		particles[1].Stop();
		particles[2].Stop();

		var startPos = mcSphere.transform.position;
		var startScale = mcSphere.localScale;

		float timer = 0f;

		while (timer < timeOfLerp)
		{
			timer += Time.deltaTime;

			//lerp the core
			var t = timer / timeOfLerp;

			mcSphere.localScale = Vector3.Lerp(startScale, Vector3.zero, t);

			// With a robot, the sphere flies to the robot's centre of mass, which is read every
			// frame so the sphere follows a moving robot. DespawnCore passes null, so the sphere
			// shrinks in place.
			if(robotRB != null)
			{
				mcSphere.transform.position = Vector3.Lerp(startPos, robotRB.worldCenterOfMass, t);
			}

			//shrink the flare
			mcFlare.brightness = Mathf.Lerp(flareBrightness, 0f, t);

			yield return null;
		}

		// Setting the flag here also covers despawn: Update keeps the flare at 0 and any floating
		// ends.
		corePickedUp = true;
	}
}
