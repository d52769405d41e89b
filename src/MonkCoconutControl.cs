/*
 * Drives one thrown coconut from launch to its end, with its behaviour picked from seven types by
 * the player's current coconut index, which indexes the speed, spin and damage tables. Each frame
 * in state 0 it flies straight and sweeps a ray from the previous position to the current one.
 * Whatever it hits gets damage, a count update and a type-specific effect, and most types then
 * break. Other outcomes move it to rolling (state 1), to chain-bouncing between matching targets
 * (state 2), or to state 10, where nothing more happens until the timed destroy. Physics callbacks
 * add collision and trigger damage, and zero health breaks it from any state.
 */
using System;
using UnityEngine;

[Serializable]
public class MonkCoconutControl : MonoBehaviour
{
	public float state;
	public Vector3 shootDir;
	public float health;
	public float deathTimer;
	public bool isTitleScreenScene;
	public AudioSource electronutSound;
	private Vector3 lastPos;
	private int rollDestroy;
	/// <summary>
	/// Each table below has seven entries and is indexed by coconutType, so the type must stay in
	/// the range 0 to 6.
	/// </summary>
	private float[] coconutSpeed;
	private float[] coconutSpin;
	private int coconutType;
	private float[] coconutDamage;
	/// <summary>
	/// Holds up to ten chain targets for type 4; the search loop caps its writes at index 9.
	/// </summary>
	private GameObject[] bounceList;
	private int maxBounces;
	private int currentBounces;
	private float bounceLerp;
	private Vector3 oldBouncePos;
	private float mySize;
	public bool hitAnyMonkey;

	public MonkCoconutControl()
	{
		// Far-off placeholder that Start replaces with the real spawn position before the first
		// sweep.
		lastPos = new Vector3(9999, 9999, 9999);
		coconutSpeed = new[] { 1, 0.6f, 0.2f, 0.75f, 1f, 1f, 0.1f };
		coconutSpin = new[] { 1, 2f, 0.2f, 0.5f, 1f, 1f, 0.2f };
		coconutDamage = new[] { 1f, 1f, 3f, 2f, 3f, 0f, 1f };
		bounceList = new GameObject[10];
		maxBounces = 4;
		health = 1;
	}

	public virtual void Start()
	{
		coconutType = MonkPlayerControl.currentCoconut;
		lastPos = transform.position;
		// Every coconut is removed after three seconds even if nothing ends it sooner, which also
		// ends state 10.
		UnityEngine.Object.Destroy(gameObject, 3f);
		switch (MonkPlayerControl.currentCoconut)
		{
			case 1:
				transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
				break;
			case 2:
				transform.localScale = new Vector3(2.75f, 2.75f, 2.75f);
				break;
			case 3:
				transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
				break;
		}
		mySize = transform.localScale.x;
		// The title screen forces a large, slow, high-detail look, overriding the per-type scale
		// set just above.
		if (isTitleScreenScene == true)
		{
			transform.localScale = new Vector3(2f, 2f, 2f);
			coconutSpeed[0] = 0.15f;
			coconutSpin[0] = 0.2f;
			((MeshFilter)transform.GetComponent(typeof(MeshFilter))).mesh = ((Mesh)UnityEngine.Resources.Load("Coconut_LOD0", typeof(Mesh)));
			renderer.material = ((Material)UnityEngine.Resources.Load("MatCcnt0HD", typeof(Material)));
		}
		else if (Time.timeSinceLevelLoad > 2f)
		{
			DdFn.PlayAnySound("FireCoconut" + coconutType, 0.75f, UnityEngine.Random.Range(0.95f, 1.2f));
		}
	}

	public virtual void Update()
	{
		if (state == 0)
		{
			// Speed example: type 1 with a multiplier of 1 moves 0.6 × 100 = 60 units per second
			// along shootDir.
			transform.Translate(shootDir * coconutSpeed[coconutType] * GameManager.coconutSpeedMultiply * 100 * Time.deltaTime, Space.World);
			transform.Rotate(Vector3.up * coconutSpin[coconutType] * 4000 * Time.deltaTime, Space.Self);
			RaycastHit hit = new RaycastHit();
			int playerMask = 512;
			playerMask |= 8192;
			playerMask |= 131072;
			if (coconutType == 6)
			{
				playerMask |= 32768;
			}
			// Inverting the mask makes the ray hit every layer except the listed bits; type 6
			// excludes one more bit.
			playerMask = ~playerMask;
			Vector3 direc = transform.position - lastPos;
			direc.Normalize();
			bool rayBool = false;
			// Type 2 does no ray sweep, so its impacts arrive only through OnCollisionEnter.
			if (coconutType != 2)
			{
				// Casting from lastPos over the distance moved this frame catches hits that a fast
				// coconut would otherwise skip between frames.
				rayBool = UnityEngine.Physics.Raycast(lastPos, direc, out hit, Vector3.Distance(lastPos, transform.position), playerMask);
			}
			if (rayBool == true)
			{
				if (hit.collider.tag != "Terrain" && hit.collider.tag != "CatcherPlant" && hit.collider.tag != "Untagged")
				{
					// Any tagged target other than terrain or plants counts as a hit.
					GameManager.coconutMonkeyHitCount++;
				}
				hit.collider.gameObject.SendMessage("ApplyDamage", new Vector4(coconutDamage[coconutType], 0f, 0f, 0f), SendMessageOptions.DontRequireReceiver);
				if (hit.collider.tag == "CatcherPlant")
				{
					hit.collider.gameObject.SendMessage("GetCoconut", transform.gameObject, SendMessageOptions.DontRequireReceiver);
					// State 10 skips the impact handling below, so a caught coconut just waits for
					// its timed destroy.
					state = 10;
				}
				if (hit.collider.tag == "Monkey")
				{
					UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("BonkPrefab"), hit.point, Quaternion.identity);
					float pitchy = 0.4f;
					// Inside this range of the title-screen state the bonk sound uses a higher
					// first argument.
					if (TitleScreenAction.state < 10 && TitleScreenAction.state > 5)
					{
						pitchy = 1.5f;
					}
					DdFn.PlayAnySound("CoconutBonk", pitchy, UnityEngine.Random.Range(0.9f, 1.1f));
					if (coconutType == 4)
					{
						string myName = hit.transform.name;
						GameObject hitMonkey = hit.transform.gameObject;
						// Gathers other objects carrying the same name as the struck one within
						// 100 units; the guard on monkeyCounter keeps writes inside bounceList.
						Collider[] allTargets = UnityEngine.Physics.OverlapSphere(transform.position, 100f);
						int monkeyCounter = 0;
						for (int c = 0; c < allTargets.Length; c++)
						{
							if (allTargets[c] != null && allTargets[c].gameObject.name == myName && allTargets[c].gameObject != hitMonkey && monkeyCounter <= 9)
							{
								bounceList[monkeyCounter] = allTargets[c].transform.gameObject;
								monkeyCounter++;
							}
						}
						if (monkeyCounter >= 1)
						{
							currentBounces = monkeyCounter;
							// Chaining is capped at four hops. For example, six matches give
							// currentBounces = 4, and the hops run from index 3 down to 0.
							currentBounces = Mathf.Min(currentBounces, maxBounces);
							oldBouncePos = transform.position;
							electronutSound = DdFn.PlayAnySound("ElectronutMove", 0.75f, UnityEngine.Random.Range(0.9f, 1.2f));
							state = 2;
						}
						else
						{
							GameObject newCoco = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("BrokonutPrefab" + coconutType), transform.position, transform.rotation) as GameObject;
							newCoco.transform.localScale = transform.localScale;
							// With no chain targets the state stays 0, so the impact code below
							// still runs this frame before Unity's deferred destroy removes the
							// object.
							UnityEngine.Object.Destroy(gameObject);
						}
					}
					if (coconutType == 5)
					{
						// Cancels the increment above, so a type 5 monkey hit adds nothing to the
						// count.
						GameManager.coconutMonkeyHitCount--;
					}
				}
				if (state == 0)
				{
					if (hit.collider.tag != "Monkey" && coconutType == 4)
					{
						GameObject electroObject = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("BrokonutPrefab" + coconutType), transform.position, transform.rotation) as GameObject;
						electroObject.transform.localScale = transform.localScale;
						UnityEngine.Object.Destroy(gameObject);
					}
					// The effects below are placed at the hit point instead of where the frame's
					// movement ended.
					transform.position = hit.point;
					if (coconutType != 2 && coconutType != 4)
					{
						GameObject brokenCoco;
						if (!isTitleScreenScene)
						{
							brokenCoco = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("BrokonutPrefab" + coconutType), transform.position, transform.rotation) as GameObject;
						}
						else
						{
							brokenCoco = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("BrokonutPrefab0HD"), transform.position, transform.rotation) as GameObject;
						}
						brokenCoco.transform.localScale = transform.localScale;
					}
					transform.LookAt(Camera.main.transform);
					// After facing the camera, the coconut is pushed half a unit along its own
					// negative up axis.
					transform.position = transform.position + -transform.up * 0.5f;
					switch (coconutType)
					{
						case 0:
							{
								GameObject tempGO = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("SplashPrefab"), hit.point, transform.rotation) as GameObject;
								DdFn.PlayAnySound("CoconutMiss", 0.75f, UnityEngine.Random.Range(0.9f, 1.25f));
								if (isTitleScreenScene == true)
								{
									UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("SplashLargePrefabHD"), hit.point, transform.rotation);
								}
								tempGO.transform.localScale = transform.localScale;
								UnityEngine.Object.Destroy(gameObject);
								break;
							}
						case 1:
							{
								GameObject tempGO = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("SplashSmallPrefab"), hit.point, transform.rotation) as GameObject;
								tempGO.transform.localScale = transform.localScale;
								DdFn.PlayAnySound("CoconutMiss", 0.75f, UnityEngine.Random.Range(1.5f, 1.85f));
								UnityEngine.Object.Destroy(gameObject);
								break;
							}
						case 2:
							{
								collider.enabled = true;
								DdFn.PlayAnySound("RockonutRoll", 0.75f, UnityEngine.Random.Range(0.7f, 0.9f));
								state = 1;
								break;
							}
						case 3:
							{
								GameObject tempGO = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("SplashPrefab"), hit.point, transform.rotation) as GameObject;
								tempGO.transform.localScale = transform.localScale;
								DdFn.PlayAnySound("CoconutMiss", UnityEngine.Random.Range(0.6f, 0.75f), UnityEngine.Random.Range(0.8f, 1.35f));
								UnityEngine.Object.Destroy(gameObject);
								break;
							}
						case 4:
							{
								break;
							}
						case 5:
							{
								GameObject explosionOBJ = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("ExplosionAPrefab"), transform.position, transform.rotation) as GameObject;
								explosionOBJ.GetComponent<MonkExplosion>().isFriendly = true;
								GameObject tempGO = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("SplashPrefab"), hit.point, transform.rotation) as GameObject;
								tempGO.transform.localScale = transform.localScale;
								UnityEngine.Object.Destroy(gameObject);
								break;
							}
						case 6:
							{
								DdFn.PlayAnySound("NukonutExplode", 1f, 1f);
								DdFn.PlayAnySound("NukonutExplode", 1, 1f);
								GameObject nukeObj = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("NukonutExplosion"), hit.point, Quaternion.identity);
								GameObject nukeTempGO = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("NukeFlashPrefab"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
								nukeTempGO.SendMessage("GetTarget", nukeObj, SendMessageOptions.DontRequireReceiver);
								UnityEngine.Object.Destroy(gameObject);
								break;
							}
					}
				}
			}
			// Moving lastPos forward here makes the next sweep cover only the next frame's motion.
			lastPos = transform.position;
		}
		if (state == 1)
		{
			// rollDestroy delays this check by one rolling frame, so the slow speed right at
			// impact does not break the coconut. After that, a squared speed under 10 (about 3.16
			// units per second) sets health to 0.
			if (rigidbody.velocity.sqrMagnitude < 10 && rollDestroy == 1)
			{
				health = 0;
			}
			rollDestroy = 1;
			Vector3 dirGuy = shootDir;
			dirGuy.y = 0;
			Vector3 rollVelocity = rigidbody.velocity;
			// Horizontal speed is forced to 7 along the flattened shot direction while gravity
			// keeps the vertical part. For example, shootDir (3, -1, 4) flattens to (0.6, 0, 0.8),
			// giving x = 4.2 and z = 5.6.
			rollVelocity.x = dirGuy.normalized.x * 7;
			rollVelocity.z = dirGuy.normalized.z * 7;
			rigidbody.velocity = rollVelocity;
		}
        
		if (state == 2)
		{
			if (bounceList[currentBounces - 1].gameObject != null)
			{
				// Each hop interpolates from the last landing point to the target at index
				// currentBounces - 1, so targets are visited from the highest index down.
				transform.position = Vector3.Lerp(oldBouncePos, bounceList[currentBounces - 1].transform.position, bounceLerp);
				Vector3 bouncePos = transform.position;
				// Adds an arc peaking 2 units above the start height at the hop's midpoint.
				bouncePos.y = oldBouncePos.y + Mathf.Sin(bounceLerp * Mathf.PI) * 2;
				transform.position = bouncePos;
				// Advancing by 5 per second makes each hop last about 0.2 seconds.
				bounceLerp = bounceLerp + 5 * Time.deltaTime;
				if (bounceLerp >= 1)
				{
					oldBouncePos = transform.position;
					UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("BonkPrefab"), transform.position, Quaternion.identity);
					GameObject specTarget = bounceList[currentBounces - 1].gameObject;
					specTarget.SendMessage("ApplyDamage", new Vector4(coconutDamage[coconutType], 0f, 0f, 0f), SendMessageOptions.DontRequireReceiver);
					float pitchy = currentBounces * 1f;
					// The pitch rises as hops run out: 4 remaining gives 1 + 2 × (1 - 0.8) = 1.4,
					// and 1 remaining gives 2.6.
					pitchy = 1f - pitchy / 5f;
					pitchy *= 2f;
					pitchy++;
					DdFn.PlayAnySound("CoconutBonk", 0.4f, pitchy);
					currentBounces--;
					if (currentBounces <= 0)
					{
						GameObject newCoco = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("BrokonutPrefab" + coconutType), transform.position, transform.rotation) as GameObject;
						newCoco.transform.localScale = transform.localScale;
						if (electronutSound != null)
						{
							// The looping move sound from the chain's start is removed together
							// with the coconut.
							UnityEngine.Object.Destroy(electronutSound.gameObject);
						}
						UnityEngine.Object.Destroy(gameObject);
					}
					bounceLerp = 0;
				}
			}
			else
			{
				GameObject newCoco = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("BrokonutPrefab" + coconutType), transform.position, transform.rotation) as GameObject;
				newCoco.transform.localScale = transform.localScale;
				UnityEngine.Object.Destroy(gameObject);
			}
		}
		if (health <= 0)
		{
			GameObject splash = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("SplashLargePrefab"), transform.position, transform.rotation) as GameObject;
			splash.transform.localScale = transform.localScale;
			GameObject newCoco = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("BrokonutPrefab" + coconutType), transform.position, transform.rotation) as GameObject;
			newCoco.transform.localScale = transform.localScale;
			// The first two children are detached so they outlive the coconut by 1.5 seconds. This
			// code expects at least two children to exist.
			UnityEngine.Object.Destroy(transform.GetChild(0).gameObject, 1.5f);
			UnityEngine.Object.Destroy(transform.GetChild(1).gameObject, 1.5f);
			transform.DetachChildren();
			UnityEngine.Object.Destroy(gameObject);
		}
		if (isTitleScreenScene == true)
		{
			// Past z = 3 on the title screen, the coconut shrinks uniformly by 1.25 per second, so
			// a scale of 2 reaches 0 after 1.6 seconds.
			if (transform.position.z > 3f)
			{
				Vector3 titleScale = transform.localScale;
				titleScale.x = titleScale.x - 1.25f * Time.deltaTime;
				titleScale.x = Mathf.Clamp(titleScale.x, 0f, 3f);
				titleScale.y = titleScale.x;
				titleScale.z = titleScale.x;
				transform.localScale = titleScale;
			}
		}
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		// The second component 1 marks collision damage, unlike the 0 sent by ray and trigger
		// hits.
		collision.collider.gameObject.SendMessage("ApplyDamage", new Vector4(coconutDamage[coconutType], 1f, 0f, 0f), SendMessageOptions.DontRequireReceiver);
		if (state == 0)
		{
			// The first collision in flight switches the coconut to rolling, turns on the two
			// child objects and shakes the camera.
			state = 1;
			DdFn.PlayAnySound("RockonutRoll", 0.75f, UnityEngine.Random.Range(0.7f, 0.9f));
			Transform child = transform.GetChild(0);
			child.gameObject.SetActive(true);
			child = transform.GetChild(1);
			child.gameObject.SetActive(true);
			MonkCamControl.shaking = MonkCamControl.shaking + new Vector2(0.5f, 2f);
			Collider[] targetColliders = UnityEngine.Physics.OverlapSphere(transform.position, 1f);
			for (int i = 0; i < targetColliders.Length; i++)
			{
				// The impact effects spawn once, at the first contact point, and only if the
				// sphere found at least one collider.
				if (i == 0)
				{
					Quaternion newRot = Quaternion.LookRotation(collision.contacts[0].normal);
					newRot *= Quaternion.Euler(90f, 0f, 0f);
					UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("RaysBrown"), collision.contacts[0].point, newRot);
					UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Starwave"), collision.contacts[0].point - new Vector3(0f, 0.1f, 0f), newRot);
				}
				targetColliders[i].gameObject.SendMessage("ApplyDamage", new Vector4(coconutDamage[coconutType], 1f, 0f, 0f), SendMessageOptions.DontRequireReceiver);
				// hitAnyMonkey keeps the hit counter from increasing more than once per coconut
				// across all its collisions.
				if (targetColliders[i].tag == "Monkey" && hitAnyMonkey == false)
				{
					GameManager.coconutMonkeyHitCount++;
					hitAnyMonkey = true;
				}
			}
		}
		else
		{
			if (collision.gameObject.tag == "Monkey")
			{
				if (hitAnyMonkey == false)
				{
					GameManager.coconutMonkeyHitCount++;
					hitAnyMonkey = true;
				}
				UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("BonkPrefab"), collision.gameObject.transform.position, Quaternion.identity);
				// This expects any collider tagged Monkey to carry a MonkeyAction component.
				MonkeyAction monkAc = (MonkeyAction)collision.gameObject.GetComponent(typeof(MonkeyAction));
				monkAc.deathType = 1;
				float randy = UnityEngine.Random.Range(0f, 1f);
				float randPitch = UnityEngine.Random.Range(0.75f, 1.5f);
				// Picks one splat sound: A with 40% chance, B with 40% and C with 20%.
				if (randy < 0.4f)
				{
					DdFn.PlayAnySound("SplatA", 1, randPitch);
				}
				if (randy >= 0.4f && randy < 0.8f)
				{
					DdFn.PlayAnySound("SplatB", 1, randPitch);
				}
				if (randy >= 0.8f)
				{
					DdFn.PlayAnySound("SplatC", 1, randPitch);
				}
			}
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		other.gameObject.SendMessage("ApplyDamage", new Vector4(coconutDamage[coconutType], 0f, 0f, 0f), SendMessageOptions.DontRequireReceiver);
	}
}
