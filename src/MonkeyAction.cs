/*
 * Drives one monkey through a float-valued state machine. Start sets speed, health and size from
 * monkeyType and the GameManager modes, then either aims the monkey at a banana or escape point
 * or, in game mode 1, pops it out of a hole. Update then advances whichever state is current each
 * frame, from jumping and running through the spider-monkey grab to the death animations. Public
 * methods such as ApplyDamage, ApplyKick, SpeedBoost, StickInPoo and SendIntoHole change health,
 * speed or state from outside. Counters, score, combo and the hole blacklist are shared through
 * GameManager static fields, and DestroyMe is the only place the object is destroyed.
 */
using UnityEngine;

[System.Serializable]
public class MonkeyAction : MonoBehaviour {

	/// <summary>
	/// Values used in Update: -1 paused before the match starts, 1 airborne, 1.5 heavy landing, 2
	/// running, 5 to 9 spider descent, pray, strike, carry and retreat, 10 dying, 15 hole hop, 17
	/// waiting under a held hole, 18 spider at the hole. All are exact binary fractions set from
	/// literals, so the == tests in Update match.
	/// </summary>
	[HideInInspector]public float state = 0.5f; // 0.5 special state for first jump
	/// <summary>
	/// Holds state while the match has not started; it is restored once GameManager.matchStarted
	/// turns true.
	/// </summary>
	private float savedState;
	
	/// <summary>
	/// Kind index set for the switch in Start; it also indexes scoreValue and is compared with
	/// GameManager.spareThisMonkey and lastMonkeyKilled.
	/// </summary>
	public int monkeyType;
	
	/// <summary>
	/// Current goal: a banana while gotBanana is false, otherwise an escape point chosen by
	/// FindEscapeGoal.
	/// </summary>
	private GameObject target;
	/// <summary>
	/// Banana bunch that a type 5 monkey descends onto and carries away; once it is null,
	/// SpiderCheckTarget sends the monkey to state 9.
	/// </summary>
	private GameObject spiderTarget;
	private int targetIndex;
	/// <summary>
	/// Banana this monkey took; it receives BananaLost when the monkey reaches its escape point.
	/// </summary>
	private GameObject bananaInHand;
	/// <summary>
	/// Set by GoForClosest; makes FindBanana and FindEscapeGoal take the nearest candidate instead
	/// of a random one.
	/// </summary>
	private bool goForClosest;
	private bool jumpEqualHeight;
	/// <summary>
	/// Final scale once Start has multiplied the per-kind size by 1.5; it also widens the banana
	/// reach test in state 2.
	/// </summary>
	public Vector3 monkeySize = new Vector3(1,1,1);
	private float monkeySpeed = 1;
	public float health = 1;
	public bool gotHit;
	public bool gotSquished;
	public int deathType;
	/// <summary>
	/// Upward speed per unit mass for the type 3 jump. The hole exit in Update sets it to 4 for one
	/// jump, and the jump puts it back to 8.
	/// </summary>
	private float spunkJumpFactor = 8;
	
	/// <summary>
	/// Current hit-flash tint; a red channel of 0 means no flash is running.
	/// </summary>
	private Color flashColor = new Vector4(0,0,0,0);
	
	private object hasBanana;
	/// <summary>
	/// 0 means growing in after spawn, 1 full size, 2 shrinking into a hole and 3 slow regrow;
	/// growFactor is the 0 to 1 progress of the current phase.
	/// </summary>
	private int growState;
	private float growFactor;
	private Vector3 tempScale = new Vector3(0,0,0);
	private float tempFloat;
	
	/// <summary>
	/// Name of this kind's run clip; Start swaps it per monkeyType.
	/// </summary>
	private string runString = "RunA";
	/// <summary>
	/// True once the monkey is heading out, either carrying a banana or having found none; Update
	/// then stops re-targeting bananas.
	/// </summary>
	private bool gotBanana;
	
	/// <summary>
	/// Countdown for the squash death; it drops by 2 per second, so it ends after half a second.
	/// </summary>
	private float tempTimer = 1;
	/// <summary>
	/// Counts down in the pray state and counts up in state 18.
	/// </summary>
	private float spiderTimer = 3;
	/// <summary>
	/// Vertical direction of the kick-death flight: 1 while rising, then a random -1 to -1.5 once
	/// past height 40.
	/// </summary>
	private float flip = 1;

	/// <summary>
	/// Ground point under the monkey found by ApplyKick; the kick flight ends when the monkey falls
	/// below its y. If the ray misses, the previous value is kept.
	/// </summary>
	private Vector3 landPoint = new Vector3(0,0,0);
	
	/// <summary>
	/// Entry hole position, exit hole position and start point for the SendIntoHole
	/// shrink-and-slide.
	/// </summary>
	private Vector3 holeAPos;
	private Vector3 holeBPos;
	private Vector3 lerpFromPos;
	private float holeStartHeight;
	/// <summary>
	/// Start and end holes of the state 15 hop in game mode 1; a type 5 monkey uses only holeAGO.
	/// </summary>
	private GameObject holeAGO;
	private GameObject holeBGO;
	/// <summary>
	/// Progress of the hole hop; it grows by 0.5 per second, so a hop lasts about two seconds.
	/// </summary>
	private float lerpFac;
	/// <summary>
	/// Read only by type 1: its first jump goes forward only, and later ones go up.
	/// </summary>
	private bool isFirstJump = true;
	
	/// <summary>
	/// Movement multiplier while in poo; StickInPoo sets it and UnstickInPoo puts it back to 1
	/// after 1.5 s.
	/// </summary>
	private float pooStuck = 1;
	/// <summary>
	/// Temporary speed multiplier from SpeedBoost; Update drifts it back to 1.
	/// </summary>
	private float speedBoost = 1;
	
	/// <summary>
	/// Per-frame displacement divided by Time.timeScale, used to detect a stuck monkey.
	/// </summary>
	public Vector3 myVelocity;
	private Vector3 myLastPos;
	private float stuckTimer;
	
	private bool isStuck;
	
	/// <summary>
	/// Base points per monkeyType, indexed directly in DestroyMe.
	/// </summary>
	private int[] scoreValue = new int[]{10,25,70,45,95,200};

	private Rigidbody m_rigidbody;
	private Animation m_animation;
	private Collider m_collider;
	private Renderer myChildRenderer;
	
	/// <summary>
	/// Passed to a type 4 explosion. It is cleared when that monkey touches a banana, so an
	/// explosion set off by a banana touch is marked not friendly and any other is marked friendly.
	/// </summary>
	private bool didFriendlyExplode = true;
	
	/// <summary>
	/// Runs once: counts the monkey in, configures its kind, then places and aims it according to
	/// GameManager.gameMode. Size is scaled after the kind switch, so the per-kind sizes are the
	/// unscaled ones.
	/// </summary>
	public void Start () {
		
		myChildRenderer = GetComponentInChildren<Renderer>();
		// The spared kind gets a dark red tint through the shader's _FlashColor property, the same
		// property the hit flash writes.
		if(monkeyType == GameManager.spareThisMonkey )myChildRenderer.material.SetColor("_FlashColor", new Color(0.5f,0.0f,0.0f,1.0f));
		
		m_rigidbody = gameObject.GetComponent<Rigidbody>();
		m_animation = gameObject.GetComponent<Animation>();
		m_collider = gameObject.GetComponent<Collider>();
			
		// Both counters are adjusted again by DestroyMe.
		GameManager.monkeyCount ++;
		GameManager.allMonkeysInMatch ++;
		
		
		// Types 3 and 5 are not scheduled here; the delay is random between the GameManager poo
		// rates.
		if(monkeyType <= 2 || monkeyType == 4)	Invoke("CreatePoo",Random.Range(GameManager.pooRateMin,GameManager.pooRateMax));
		
		if(m_animation[runString] != null)m_animation[runString].speed = 1.25f;
		
		// assigns animation, speed and health to each monkey type
		switch (monkeyType){
			case 0:
				monkeySpeed = 1.5f;
				health = 2;
				break;
			case 1:
				runString = "RunB";
				m_animation[runString].speed = 1;
				monkeySize = new Vector3(1.5f,1.5f,1.5f); 
				monkeySpeed = 0.75f;
				health = 5;
				m_rigidbody.mass = 1.25f;
				break;
			case 2:
				runString = "RunC";
				m_animation[runString].speed = 2;
				monkeySize = new Vector3(0.75f,0.75f,0.75f);
				monkeySpeed = 2.65f;
				health = 1;
				m_rigidbody.mass = 0.5f;
				break;
			case 3:
				runString = "RunD";
				m_animation[runString].speed = 0.3f;
				monkeySize = new Vector3(1.0f,1.0f,1.0f);
				monkeySpeed = 1;
				health = 2;
				// Type 3 starts already running and is pushed up at 5, skipping the initial jump
				// state.
				state = 2;
				m_animation.Play(runString);
				m_rigidbody.velocity = new Vector3(0,5,0);
				break;
			case 4:
				m_animation[runString].speed = 1;
				monkeySize = new Vector3(1.5f,1.5f,1.5f);
				monkeySpeed = 1.05f;
				health = 1;
				m_rigidbody.mass = 1.25f;
				break;
			case 5:
				runString = "Idle";
				monkeySize = new Vector3(2,2,2);
				monkeySpeed = 1;
				health = 14;
				// Type 5 starts in the descend state, which needs a bunch to aim at.
				state = 5;
				break;
		}
		
		// Game mode 1 overrides the health set above: 1 for most kinds, 2 for type 1 and 7 for
		// type 5.
		if(GameManager.gameMode == 1){
			
			health = 1;
			if(monkeyType == 1) health = 2;
			if(monkeyType == 5) health = 7;
			
		}
		
		// Example: type 1's 1.5 becomes 2.25, and the default 1 becomes 1.5.
		monkeySize.x *= 1.5f;
		monkeySize.y *= 1.5f;
		monkeySize.z *= 1.5f;
		
		
		
		// Metal mode adds 1, or 6 for type 5; combined with game mode 1, that gives a type 5
		// monkey 13 health.
		if(GameManager.metalMonkeyMode == true) {
			
			health += 1;
			if(monkeyType == 5) health += 5;
			
		}
		
	
		if(GameManager.gameMode != 1){
			GameObject[] tempTargetList = GameObject.FindGameObjectsWithTag("Banana");
			// The spared kind ignores bananas and heads straight for an escape point.
			if(monkeyType == GameManager.spareThisMonkey) tempTargetList = new GameObject[0];
			
			// Faces the banana on the horizontal plane and starts small; the growState 0 code in
			// Update grows it to monkeySize once the match starts.
			if( tempTargetList.Length > 0){
				target = FindBanana( tempTargetList, transform );
				var relativeDir = target.transform.position - transform.position;
				relativeDir.y = 0;
				relativeDir = relativeDir.normalized; 
				transform.forward = relativeDir;
				transform.localScale = new Vector3(0.2f,0.2f,0.2f);
			}
			// With no banana, the monkey picks an escape point and counts as already leaving.
			if( tempTargetList.Length <= 0){
				FindEscapeGoal();
				var relativeDir = target.transform.position - transform.position;
				relativeDir.y = 0;
				relativeDir = relativeDir.normalized; 
				transform.forward = relativeDir;
				transform.localScale = new Vector3(0.2f,0.2f,0.2f);
				gotBanana = true;
			}
			
			if(monkeyType == 5){
				tempTargetList = GameObject.FindGameObjectsWithTag("BananaBunch");
				if( tempTargetList.Length > 0){
					spiderTarget = FindBunch( tempTargetList );
					// Moves over the chosen bunch, offset along the bunch's up and right axes,
					// then lifts to 2 above the camera so it drops in from above in state 5.
					transform.position = new Vector3(spiderTarget.transform.position.x, transform.position.y, transform.position.z);
					transform.position = new Vector3(transform.position.x, transform.position.y, spiderTarget.transform.position.z);
					
					transform.position += spiderTarget.transform.up*0.57f;
					transform.position += spiderTarget.transform.right*0.17f;
					
					transform.position = new Vector3(transform.position.x, Camera.main.transform.position.y + 2, transform.position.z);
					state = 5;
				} else transform.position = new Vector3(transform.position.x, Camera.main.transform.position.y + 2, transform.position.z);
			}
			
		}
		
		if(GameManager.gameMode == 1){
			transform.localScale = monkeySize;
			if(monkeyType != 5){
				// With no blacklisted hole, both holes are random and may be the same one.
				if(GameManager.holeBlacklistIndex == -1){
					holeAGO = GameManager.holeGOArray[Random.Range(0,GameManager.holeGOArray.Length)];
					holeBGO = GameManager.holeGOArray[Random.Range(0,GameManager.holeGOArray.Length)];
				}
				
				// Each hole gets up to two random draws that avoid the blacklisted index; if both
				// draws hit it, holes 0 and 1 are used. Spiders in this code only blacklist
				// indexes from 2 up, because Random.Range(2, Length) excludes 0 and 1.
				if(GameManager.holeBlacklistIndex != -1){
					holeAGO = GameManager.holeGOArray[0];
					holeBGO = GameManager.holeGOArray[1];
					for(var i = 0; i < 2; i++){
						var a = Random.Range( 0, GameManager.holeGOArray.Length );
						if(a != GameManager.holeBlacklistIndex){
							holeAGO = GameManager.holeGOArray[a];
							break;
						}
					}
					
					for(var j = 0; j < 2; j++){
						var b = Random.Range( 0, GameManager.holeGOArray.Length );
						if(b != GameManager.holeBlacklistIndex){
							holeBGO = GameManager.holeGOArray[b];
							break;
						}
					}
				}
				
				// Aims along the horizontal line from hole A to hole B and starts 1 below hole A
				// for the state 15 hop.
				state = 15;
				transform.forward = Vector3.Scale(holeBGO.transform.position, new Vector3(1,0,1))
				- Vector3.Scale(holeAGO.transform.position,new Vector3(1,0,1));
				transform.position = holeAGO.transform.position + new Vector3(0.0f, -1.0f, 0.0f);
				holeStartHeight = holeAGO.transform.position.y;
				m_animation.Play("Jump");
				DdFn.PlayAnySound("HoleOut", 0.8f, Random.Range(0.9f,1.2f));
				
			}
			
			if(monkeyType == 5){
				// The first spider claims a random hole from index 2 up and blacklists it, so
				// other monkeys avoid that hole.
				if(GameManager.holeBlacklistIndex == -1){
					var c = Random.Range( 2, GameManager.holeGOArray.Length );
					holeAGO = GameManager.holeGOArray[ c ];
					GameManager.holeBlacklistIndex = c;
					state = 18;
				}
				// Another spider holds the hole: this one waits beneath the same hole (state 17)
				// until it is given back.
				else { holeAGO = GameManager.holeGOArray[GameManager.holeBlacklistIndex]; state = 17; }
				
				spiderTimer = 0;
				// Faces the camera horizontally and sits 1.21 below the hole.
				transform.forward = Vector3.Scale(Camera.main.transform.position, new Vector3(1,0,1))
				- Vector3.Scale(holeAGO.transform.position,new Vector3(1,0,1));
				transform.position = holeAGO.transform.position + new Vector3(0.0f, -1.21f, 0.0f);
				m_animation.Play("Hold");
			}
			
		}
	
	}
	
	/// <summary>
	/// Runs the frame in a fixed order: re-targeting, pause handling, one block per state value,
	/// then death, speed decay, scaling, hit flash, fall-out and stuck checks. Several blocks can
	/// run in the same frame when one sets a state that is tested further down.
	/// </summary>
	public void Update(){
		
		// Local, so it restarts at 0 every frame. In state 8 it equals 100 × deltaTime, which
		// makes the lift per frame 400 × deltaTime²; at 60 fps that is about 0.11 a frame.
		float carryLift = 0;
		
		// save time by inserting FindBanana calls only if target isn't banana
		if(GameManager.gameMode != 1)
		if( target != null ){
			
			if(target.tag != "Banana" && !gotBanana){
				GameObject[] tempTargetList = GameObject.FindGameObjectsWithTag("Banana");
				if( tempTargetList.Length > 0) target = FindBanana( tempTargetList, transform );
				else {
					FindEscapeGoal();
					gotBanana = true;
				}
			}
			
		}
		else {
			GameObject[] tempTargetList = GameObject.FindGameObjectsWithTag("Banana");
			if( tempTargetList.Length > 0) target = FindBanana( tempTargetList, transform );
			else {
				FindEscapeGoal();
				gotBanana = true;
			}
		}
		
		
		// Parks the monkey in state -1 until the match starts; the state != -1 test keeps later
		// frames from overwriting savedState with -1.
		if(!GameManager.matchStarted && state != -1){
		
			savedState = state;
			state = -1;
		}
		
		if(state == -1 && GameManager.matchStarted == true)state = savedState;
		
	
		if(state == 15){ // LERP HOLE
		// hole tween
			transform.position = new Vector3(Mathf.SmoothStep(holeAGO.transform.position.x, holeBGO.transform.position.x, lerpFac), transform.position.y, transform.position.z);
			transform.position = new Vector3(transform.position.x, transform.position.y, Mathf.SmoothStep(holeAGO.transform.position.z, holeBGO.transform.position.z, lerpFac));
			
			lerpFac += 0.5f * Time.deltaTime;
			
			float jumpForce = 1.25f;
			if(monkeyType == 3) jumpForce = 1.75f;
			
			// Height is sqrt(sin(πt)) × 2 × jumpForce, plus a straight blend of the two hole
			// heights, minus 0.75. At t = 0.5 with jumpForce 1.25, the arc peaks 2.5 above that
			// blend. The Max keeps the negative sine past t = 1 out of the square root.
			transform.position = new Vector3(transform.position.x, Mathf.Sin(lerpFac*Mathf.PI), transform.position.z);
			
			transform.position = new Vector3(transform.position.x, Mathf.Pow(Mathf.Max(transform.position.y,0f), 0.5f), transform.position.z);
			transform.position = new Vector3(transform.position.x, transform.position.y * (2 * jumpForce), transform.position.z);
			transform.position = new Vector3(transform.position.x, transform.position.y + Mathf.Lerp( holeAGO.transform.position.y, holeBGO.transform.position.y,lerpFac), transform.position.z);
			transform.position = new Vector3(transform.position.x, transform.position.y - 0.75f, transform.position.z);
			
			// The jump clip is scrubbed by hand to match the hop's progress.
			m_animation["Jump"].normalizedTime = lerpFac;
			
			// Leaving through hole B scores nothing.
			if(lerpFac > 1.0f) DestroyMe( false );
	
		
		}
		
		// A waiting spider takes over once the holder releases the blacklist.
		if(state == 17 && GameManager.holeBlacklistIndex == -1) state = 18;
		// SPIDAR  MONKEY  SAVIOR
		if(state == 18){

			// For the first 5 seconds the spider rises at 3 per second up to 0.21 below the hole,
			// while the hole widens by 2 per second within 0.6 to 1.2.
			spiderTimer += 1 * Time.deltaTime;
			if(spiderTimer < 5){
				
				// squeeze hole
				transform.position = new Vector3(transform.position.x, transform.position.y + 3 * Time.deltaTime, transform.position.z);
				transform.position = new Vector3(transform.position.x, Mathf.Min(transform.position.y, holeAGO.transform.position.y - 0.21f), transform.position.z);
				
				holeAGO.transform.localScale = new Vector3(holeAGO.transform.localScale.x + 2 * Time.deltaTime, holeAGO.transform.localScale.y, holeAGO.transform.localScale.z);
				holeAGO.transform.localScale = new Vector3(Mathf.Clamp( holeAGO.transform.localScale.x, 0.6f, 1.2f), holeAGO.transform.localScale.y, holeAGO.transform.localScale.z);
				
			}
			
			// After 5 seconds the spider sinks at 1 per second and narrows in x and z down to 0.2
			// while the hole shrinks back. Neither branch runs in a frame where the timer is
			// exactly 5.
			if(spiderTimer > 5){
				// rision laser beam
				transform.position = new Vector3(transform.position.x, transform.position.y - 1 * Time.deltaTime, transform.position.z);
				transform.localScale = new Vector3(transform.localScale.x - 3 * Time.deltaTime, transform.localScale.y, transform.localScale.z);
				transform.localScale = new Vector3(Mathf.Clamp( transform.localScale.x, 0.2f, monkeySize.x), transform.localScale.y, transform.localScale.z);
				
				transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.x);
				holeAGO.transform.localScale = new Vector3(holeAGO.transform.localScale.x - 2 * Time.deltaTime, holeAGO.transform.localScale.y, holeAGO.transform.localScale.z);
				holeAGO.transform.localScale = new Vector3(Mathf.Clamp( holeAGO.transform.localScale.x, 0.6f, 1.2f), holeAGO.transform.localScale.y, holeAGO.transform.localScale.z);
				// end rision
			
			
			if(transform.position.y < holeAGO.transform.position.y - 1.2f){
				// Once the spider is 1.2 below the hole, the hole is released and reset to 0.6,
				// and the spider is removed without score.
				GameManager.holeBlacklistIndex = -1;
				holeAGO.transform.localScale = new Vector3(0.6f, 0.6f,0.6f);
				DestroyMe(false);
			}
			
			}
			
			// Copies the hole's x scale to y and z so the hole stays uniform.
			holeAGO.transform.localScale = new Vector3(holeAGO.transform.localScale.x, holeAGO.transform.localScale.x, holeAGO.transform.localScale.z);
			holeAGO.transform.localScale = new Vector3(holeAGO.transform.localScale.x, holeAGO.transform.localScale.y, holeAGO.transform.localScale.x);
			
			
		}
		
		
		
		// Start of a jump; it runs once and moves on to state 1 at the end.
		if(state == 0.5f){
			
			m_rigidbody.isKinematic = false;
		
			if(monkeyType != 1 && monkeyType != 3 ){
				if(m_rigidbody.isKinematic == true) m_rigidbody.isKinematic = false;
				// Random vertical speed of 0 to 5 times mass; JumpEqualHeight fixes it at 2.5
				// times mass.
				m_rigidbody.velocity = new Vector3(0,Random.Range(0f,5f),0) * m_rigidbody.mass;
				if(jumpEqualHeight == true) m_rigidbody.velocity = new Vector3(0,2.5f,0) * m_rigidbody.mass;
				
				DdFn.PlayAnySound("NormalJump", 0.75f, Random.Range(0.75f, 1.0f));
			}
			
			if(monkeyType == 3){
				
				if(m_rigidbody.isKinematic == true) m_rigidbody.isKinematic = false;
				// Uses spunkJumpFactor, which is 4 right after a hole exit and 8 otherwise.
				m_rigidbody.velocity = new Vector3(0,spunkJumpFactor,0) * m_rigidbody.mass;
				spunkJumpFactor = 8;
				
			}
			
			
			// The else pairs with the isFirstJump test: later type 1 jumps go 4 up with a slight
			// forward push.
			if(monkeyType == 1 )
				if(isFirstJump == true){
					m_rigidbody.velocity = transform.forward * m_rigidbody.mass;
					isFirstJump = false;
				} else
				m_rigidbody.velocity = new Vector3(0,4,0) + transform.forward * 0.25f;
			
			
			
			
			transform.GetChild(0).gameObject.SendMessage("ApplyStretch",new Vector4(0,0,0,0) , SendMessageOptions.DontRequireReceiver);
			
			m_animation["Jump"].speed = 0.7f;
			m_animation.CrossFade("Jump", 0.1f);
			// The clip starts at 0.2, and the landing test in state 1 needs it past 0.5, so
			// take-off is not taken for a landing.
			m_animation["Jump"].normalizedTime = 0.2f;
			state = 1;
		}
		
		if(state == 1){
			
			m_animation["Jump"].normalizedTime = Mathf.Min(m_animation["Jump"].normalizedTime, 0.85f); // holds off continuation of jump
			
			MoveMonk(monkeySpeed);
			
			RaycastHit hit;
			int layerMask = ~0;
			// Counts as landed when a 0.1-long downward ray from just above the feet hits anything
			// and the jump clip is past halfway.
			if(Physics.Raycast(transform.position + transform.up * 0.05f, -transform.up, out hit, 0.1f, layerMask)
			&& m_animation["Jump"].normalizedTime > 0.5f){
				transform.GetChild(0).gameObject.SendMessage("ApplySquash",new Vector4(0,0,0,0), SendMessageOptions.DontRequireReceiver);
				
				m_animation.CrossFade(runString, 0.1f);
				state = 2;
				// Type 1 lands heavily: it shakes the camera, spawns the RaysBrown prefab and
				// waits in state 1.5 until the Land clip finishes.
				if(monkeyType == 1){
					m_animation.CrossFade("Land", 0.1f); 
					MonkCamControl.shaking += new Vector2(0.5f,1);
					Instantiate(Resources.Load("RaysBrown"),transform.position - transform.up * 0.05f, Quaternion.identity);
					DdFn.PlayAnySound("ChunkeyLand", 0.75f, Random.Range(0.75f, 1.0f));
					state = 1.5f; // grounded;
				}
			}
		}
		
		// landed anihilation
		if(state == 1.5f && !m_animation.IsPlaying("Land")){
			m_animation.CrossFade(runString, 0.2f);
			m_animation[runString].normalizedTime = 0.5f; // imitate secondary bounce
			state = 2;
		}
		
		if(state == 2){
			// Turns toward the target at a random 4 to 8 radians per second, ignoring height.
			var relativeDir = target.transform.position - transform.position;
			relativeDir.y = 0;
			transform.forward = Vector3.RotateTowards(transform.forward, relativeDir, Random.Range(4f,8f) * Time.deltaTime, 1000);
			
			transform.forward = transform.forward.normalized;
			
			if(monkeyType != 3){
				// pooStuck slows movement but speeds the run clip: with pooStuck at 0.5 and no
				// boost, the clip plays at 1.5 while the monkey moves at half speed.
				m_animation[runString].speed =  1 * speedBoost * ( 1 - pooStuck + 1);
				MoveMonk((monkeySpeed * speedBoost) * pooStuck);
			}
			
			if(monkeyType == 3){
				m_animation[runString].speed = 0.75f;
				// Type 3 hops: the clip creeps forward, and once on the ground past a quarter of
				// the clip it restarts with an upward push of 5.
				m_animation[runString].normalizedTime = m_animation[runString].normalizedTime + 0.05f * Time.deltaTime;
				m_animation[runString].normalizedTime = Mathf.Min(m_animation[runString].normalizedTime,1);
				MoveMonk(monkeySpeed * speedBoost);
				
				// Force
				if(Physics.Raycast(transform.position + transform.up * 0.05f, -transform.up, 0.2f)
				&& m_animation[runString].normalizedTime > 0.25f){
					transform.GetChild(0).gameObject.SendMessage("ApplySquetch",new Vector4(0,0,0,0), SendMessageOptions.DontRequireReceiver);
					m_animation[runString].normalizedTime = 0;
					if(m_rigidbody.isKinematic == true) m_rigidbody.isKinematic = false;
					DdFn.PlayAnySound("SpunkeyJump", 0.75f, Random.Range(0.5f, 1.0f));
					m_rigidbody.velocity = new Vector3(0,5,0);
				}
				
			}
			// Reaching the escape point within 0.25 while leaving removes the monkey without
			// score; a carried banana receives BananaLost.
			float dist = Vector3.Distance(transform.position, target.transform.position);
			if(dist < 0.25f
			&& gotBanana == true){
				transform.LookAt(new Vector3(0,0,0));
				transform.position = new Vector3(target.transform.position.x, transform.position.y, transform.position.z);
				transform.position = new Vector3(transform.position.x, transform.position.y, target.transform.position.z);
				if(bananaInHand != null){
					Instantiate(Resources.Load("BananaKillPrefab"), transform.position, Quaternion.identity);
					bananaInHand.gameObject.SendMessage("BananaLost",0, SendMessageOptions.DontRequireReceiver);
				}
				else Instantiate(Resources.Load("MonkeyEscapePrefab"), transform.position, Quaternion.identity);
				target.SendMessage("EscapeFlash" , SendMessageOptions.DontRequireReceiver);
				DestroyMe(false);
			}
			
			dist = dist / Mathf.Max(monkeySize.x, 1.5f); // eat more bananas the bigger you are
			// Reach grows with size: for type 1, with size 2.25, the banana is taken within
			// 1.6875; any size below 1.5 counts as 1.5, giving 1.125.
			if(dist < 0.75f && gotBanana == false){
				// Most kinds carry the banana off; type 4 instead sets its health to 0, so the
				// death block below fires its explosion as not friendly this same frame.
				if(monkeyType != 4 && target != null ){
					target.SendMessage("BananaFollow",gameObject);
					bananaInHand = target;
					FindEscapeGoal();
					gotBanana = true; 
				}
				if(monkeyType == 4){
					didFriendlyExplode = false;
					health = 0;
				}
				GameManager.bananaGotTouched = true;
			}
		}
		
		if(state == 5){
			
			if(spiderTarget != null){
				// Falls at 2 × sqrt(height above the bunch / 2) per second, slowing as it closes
				// in, then snaps to 0.57 above the bunch and prays for 2 seconds.
				float heightDiff = transform.position.y - spiderTarget.transform.position.y;
				heightDiff *= 0.5f;
				heightDiff = Mathf.Pow(heightDiff, 0.5f);
				transform.position = new Vector3(transform.position.x, transform.position.y - 2 * heightDiff * Time.deltaTime, transform.position.z);
			
			
				if(transform.position.y < spiderTarget.transform.position.y + 0.57f){
					transform.position = new Vector3(transform.position.x, spiderTarget.transform.position.y + 0.57f, transform.position.z);
					spiderTimer = 2;
					state = 6;
				}
			}
			// The spider states call SpiderCheckTarget every frame and drop to state 9 if the
			// bunch is gone.
			SpiderCheckTarget( spiderTarget );
		}
		if(state == 6){// pray
			m_animation.CrossFade("PreStrike", 0.2f);
			m_animation["PreStrike"].wrapMode = WrapMode.Loop;
			spiderTimer -= 1 * Time.deltaTime;
			if( spiderTimer <= 0) state = 7;
			SpiderCheckTarget(spiderTarget);
		}
		if(state == 7){// strike pose
			
			m_animation.CrossFade("Strike", 0.1f);
			m_animation["Strike"].wrapMode = WrapMode.ClampForever;
			// When the Strike clip completes, the bunch is parented to the monkey and the carry
			// begins.
			if(m_animation["Strike"].normalizedTime >= 1 && spiderTarget != null) {
				GameManager.bananaGotTouched = true;
				spiderTarget.transform.parent = transform;
				gotBanana = true;
				state = 8;
				carryLift = 0;
			}
			
			SpiderCheckTarget( spiderTarget );
		}
		if(state == 8){// carry
			
			m_animation.CrossFade("Hold");
			m_animation["Hold"].wrapMode = WrapMode.Loop;
			
			// Above offScreenHeight the bunch receives LoseAllChildren, and the spider is removed
			// without score.
			if(transform.position.y > GameManager.offScreenHeight + 0){// ggameover
				if(spiderTarget != null) {
					spiderTarget.SendMessage("LoseAllChildren", SendMessageOptions.DontRequireReceiver);
					transform.LookAt(new Vector3(0,0,0));
					Instantiate(Resources.Load("BananaKillPrefab"), transform.position, transform.rotation);
				}
				
				DestroyMe(false);
			}
			
			SpiderCheckTarget( spiderTarget );
			carryLift += 100 * Time.deltaTime;
			transform.position = new Vector3(transform.position.x, transform.position.y  + 4 * carryLift * Time.deltaTime, transform.position.z);
		}
		
		if(state == 9){// ideling unhappy now
			m_animation.CrossFade("Idle");
			m_animation["Idle"].wrapMode = WrapMode.Loop;
			transform.position = new Vector3(transform.position.x, transform.position.y  + 4 * Time.deltaTime, transform.position.z);
			if(transform.position.y > GameManager.offScreenHeight + 0){// ggameover
			Debug.Log("spider monkey escaped in defeat!");
				DestroyMe(false);
			}
		}
		
		// Runs once per death, because state 10 blocks a repeat. Destroy takes effect only after
		// the frame, so the checks below still run after type 4's DestroyMe.
		if(health <= 0 && state != 10){// sploshing death
			if(monkeyType == 4){
				GameObject tempExplosionGO = (GameObject)Instantiate(Resources.Load("ExplosionAPrefab"), transform.position, transform.rotation);
				tempExplosionGO.GetComponent<MonkExplosion>().isFriendly = didFriendlyExplode;
				DestroyMe(true);
			}
			
			if(deathType == 1) { // chun
				RaycastHit hit;
				// A squash needs ground within 0.2 below; otherwise it falls back to the flip
				// death. On ground, the monkey is tilted to the surface normal, keeping its
				// previous yaw.
				if(!Physics.Raycast(transform.position + Vector3.up * 0.1f, -transform.up, out hit, 0.2f)) deathType = 0;
				else{
					Vector3 lastAngles = transform.localEulerAngles;
					transform.up = hit.normal;
					transform.Rotate(transform.up * lastAngles.y, Space.Self);
					transform.position = transform.position + transform.up * 0.1f;
				}
			}
			
			if(monkeyType == 5){
				// A dying spider drops its bunch if it is carrying one and, in hole mode, frees
				// and resets its hole.
				if(spiderTarget != null && gotBanana == true)spiderTarget.SendMessage("DeParent", SendMessageOptions.DontRequireReceiver);
				m_rigidbody.isKinematic = false;
				m_collider.enabled = true;
				if(GameManager.gameMode == 1){
					GameManager.holeBlacklistIndex = -1;
					holeAGO.transform.localScale = new Vector3(0.6f, 0.6f,0.6f);
				}
			}
			state = 10;
		}
		
		if(state == 10){// flipping out of screen
			
			if(deathType == 0){
				// A Death clip at time 0 marks the first frame of the death: collision goes off
				// and the monkey is launched up at 10.
				if(m_animation["Death"].normalizedTime == 0){
					m_collider.enabled = false;
					m_animation.CrossFade("Death", 0.1f);
					m_rigidbody.velocity = new Vector3(0,10,0);
				}
				// Adds a downward pull of 20 per second on top of physics; the clip advances
				// slowly, and the landing check waits until it is past 0.25.
				m_rigidbody.velocity = new Vector3(m_rigidbody.velocity.x, m_rigidbody.velocity.y - 20 *Time.deltaTime, m_rigidbody.velocity.z);
				
				m_animation["Death"].normalizedTime = m_animation["Death"].normalizedTime + 0.1f * Time.deltaTime;
				
				bool landed = Physics.Raycast(transform.position , -transform.up, 0.2f);
				if(landed == true && m_animation["Death"].normalizedTime > 0.25f){
					GameObject splatter = Instantiate(Resources.Load("Rays"), transform.position, transform.rotation) as GameObject;
					DestroyMe(true);
				}
				
				
			}
			
			if(deathType == 1) {
				if(monkeyType == 5 || monkeyType == 6) deathType = 0;
				m_collider.enabled = false;
				// A kind switched to the flip death keeps a moving body for its launch.
				m_rigidbody.isKinematic = deathType == 1;
				m_animation.CrossFade("Land", 0.1f); 
				m_animation["Land"].normalizedTime = Mathf.Min(0.25f, m_animation["Land"].normalizedTime);
				// Flattens y by 10 per second down to 0.1 and ends after half a second, since
				// tempTimer starts at 1.
				tempTimer -= 2 * Time.deltaTime;
				if(tempTimer <= 0) {
					GameObject splatter = Instantiate(Resources.Load("Rays"), transform.position, transform.rotation) as GameObject;
					DestroyMe(true);
				}
				
				transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y  - 10 * Time.deltaTime, transform.localScale.z);
				transform.localScale = new Vector3(transform.localScale.x, Mathf.Max( 0.1f, transform.localScale.y), transform.localScale.z);
			}
			
			if(deathType == 2){
				// Kick flight: the monkey rises at 20 per second until past height 40, then falls
				// at 20 to 30 per second until below landPoint.
				transform.position = new Vector3(transform.position.x, transform.position.y  + 20 * flip * Time.deltaTime, transform.position.z);
				if(transform.position.y > 40) flip = Random.Range(-1.0f, -1.5f);
				
				if(transform.position.y < landPoint.y ) { // grounded
					transform.position = new Vector3(transform.position.x, landPoint.y, transform.position.z);
					MonkCamControl.shaking += new Vector2(0.5f,1);
					Instantiate(Resources.Load("Rays"), transform.position, Quaternion.identity);
					DestroyMe(true);
					deathType = 1; // thud
				}
				m_animation.CrossFade("Death", 0.1f);
				m_animation["Death"].speed = 4;
			}
			
		}
		
		// SpeedBoost effects fade by 1 per second, while slowdowns below 1 recover by 2 per
		// second.
		if(speedBoost > 1){
			speedBoost -= 1 * Time.deltaTime;
			speedBoost = Mathf.Max(speedBoost, 1);
		}
		if(speedBoost < 1){
			speedBoost += 2 * Time.deltaTime;
			speedBoost = Mathf.Min(speedBoost, 1);
		}
	
		// Once the match starts, grows from 0.2 to full size over 0.4 s, using x for all three
		// axes.
		if(growState == 0 && GameManager.matchStarted == true){  //start
			growFactor += 2.5f * Time.deltaTime;
			transform.localScale = new Vector3(Mathf.SmoothStep(0.2f, monkeySize.x, growFactor), transform.localScale.y, transform.localScale.z);
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.x, transform.localScale.z);
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.x);
			
			if(growFactor >= 1){
				growState = 1; // grown
				transform.localScale = monkeySize;
				growFactor = 0;
			}
		}
		
		// Shrinks to 0 while sliding from lerpFromPos into holeAPos over 0.4 s, then reappears 0.4
		// above holeBPos at scale 0, grows in again through growState 0 and jumps; for type 3 the
		// jump uses factor 4.
		if(growState == 2){ // band bornk!
			growFactor += 2.5f * Time.deltaTime;
			transform.localScale = new Vector3(Mathf.SmoothStep(monkeySize.x, 0, growFactor), transform.localScale.y, transform.localScale.z);
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.x, transform.localScale.z);
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.x);
			transform.position = Vector3.Lerp(lerpFromPos, holeAPos, growFactor);
			
			if(growFactor >= 1){
				growState = 0;
				growFactor = 0;
				transform.localScale = new Vector3(0, 0, 0);
				transform.position = holeBPos + new Vector3(0,0.4f,0);
				spunkJumpFactor = 4; // divvy jump rate hax
				state = 0.5f; // spunky special jump
				DdFn.PlayAnySound("HoleOut", 0.8f, Random.Range(0.9f,1.2f));
			}
		}
		
		if(growState == 3){ // attempt to grow to full size because it wasn't possible to get full size fast enough before
			// Lerps toward monkeySize with a factor that rises by 0.25 per second, snapping to
			// full size after 4 s.
			transform.localScale = Vector3.Lerp(transform.localScale, monkeySize, growFactor);
			growFactor += 0.25f * Time.deltaTime;
			if(growFactor >= 1){
				growState = 1; // grown
				transform.localScale = monkeySize;
				growFactor = 0;
			}
		}
	
		if(gotHit == true){ // reset flash color
			// The first frame of a hit sets a pale flash; later frames fade it by 3 per second, so
			// red goes from 0.75 to 0 in 0.25 s.
			if(flashColor.r == 0) flashColor = new Vector4(0.75f,0.75f,0.5f,1);
			else if(myChildRenderer != null ){
				float tempVal = 3 * Time.deltaTime;
				flashColor -= (Color)new Vector4(tempVal,tempVal,tempVal,0);
				myChildRenderer.material.SetColor("_FlashColor", flashColor);
				if(flashColor.r <= 0) {
					flashColor = new Vector4(0.0f,0.0f,0.0f,1);
					// The spared monkey goes back to its red tint.
					myChildRenderer.material.SetColor("_FlashColor", monkeyType == GameManager.spareThisMonkey ? new Color(0.5f,0.0f,0.0f,1.0f) : flashColor);
					gotHit = false;
				}
			}
		
		}
		// Falling below y = -10 counts as a kill with score.
		if(transform.position.y < -10) DestroyMe( true );
		
		// Dividing by timeScale rather than deltaTime makes this a per-frame distance, so 0.02
		// below is a per-frame threshold.
		if(Time.timeScale != 0)myVelocity = (transform.position - myLastPos) / Time.timeScale;
			myLastPos = transform.position;
		// After 2 s of near-stillness during a match the monkey is made to jump; stuckTimer keeps
		// its value while the monkey is still, so the request repeats each frame until it moves.
		// Spiders are exempt.
		if(myVelocity.magnitude <= 0.02f && monkeyType != 5){
			if(GameManager.matchStarted == true){
				stuckTimer += 1 * Time.deltaTime;
				if(stuckTimer >= 2){
					ApplyJump(1);
					isStuck = true;
					}
			}
			
		} else {stuckTimer = 0; isStuck = false;}
		
	}
	
	
	/// <summary>
	/// Moves forward along the monkey's own z axis at the given speed per second.
	/// </summary>
	public void MoveMonk( float speed ){
		transform.Translate(0,0, speed * Time.deltaTime);
	}
	/// <summary>
	/// Kick kill: turns collision off, makes the body kinematic, sets landPoint from a downward ray
	/// cast from 1 above, and sets health to 0 so Update enters state 10 with the flight death. A
	/// trail prefab is told to follow the monkey.
	/// </summary>
	public void ApplyKick( float damage ){
		m_collider.enabled = false;
		m_rigidbody.isKinematic = true;
		RaycastHit hit;
		if(Physics.Raycast(transform.position + new Vector3(0.0f,1.0f,0.0f), -transform.up * 10, out hit, 100)) landPoint = hit.point;
		deathType = 2;
		health = 0;
		
		GameObject kickTrail = Instantiate(Resources.Load("KickTrailPrefab"), transform.position, transform.rotation) as GameObject;
		kickTrail.SendMessage("Follow", gameObject, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Draws tempFloat once per call. At 0.5 or more, or always with goForClosest, it returns the
	/// nearest banana, set when the loop reaches the last entry. Below 0.5 it picks a random banana
	/// on each pass and returns the last pick. An empty list returns null.
	/// </summary>
	public GameObject FindBanana( GameObject[] givenList, Transform givenXF ) {
		targetIndex = -1;
		tempFloat = Random.Range(0f,1.0f);
		
		GameObject ret = null;
		
		float dist;
		float compareVal = 99999;
		
		for( int i = 0; i < givenList.Length; i++ ){
			// smart banana eating
			dist = Vector3.Distance(givenList[i].transform.position, givenXF.position);
			
			if(goForClosest == true) tempFloat = 1.0f;
				//banana eater smarts behavior
				if(tempFloat >= 0.5f){
					if( dist < compareVal){ // get closest banana to me
						targetIndex = i;
						compareVal = dist;
					}
					
					if(i == givenList.Length - 1) ret = givenList[targetIndex];
				}
				//foolish banana eater behavior
				if(tempFloat < 0.5f){
					int randNum = Random.Range(0, givenList.Length);
					ret = givenList[randNum];
					targetIndex = 0;
				}
			
		}
		
		return ret;
	}
	
	/// <summary>
	/// Picks a uniformly random bunch.
	/// </summary>
	public GameObject FindBunch( GameObject[] givenList ) {
		int ind = Random.Range(0, givenList.Length);
		return givenList[ind];
	}
	
	/// <summary>
	/// Sets target to a random Escape-tagged object or, with goForClosest, to the nearest one.
	/// </summary>
	public void FindEscapeGoal() {
		GameObject[] tempTargetList = GameObject.FindGameObjectsWithTag("Escape");
		
		GameObject ret = null;
		
		float dist;
		float compareVal = 999999.0f;
		
		if(goForClosest == false) target = tempTargetList[ Random.Range(0, tempTargetList.Length )];
			
		if(goForClosest == true){
			ret = tempTargetList[0];
			for( int i = 0; i < tempTargetList.Length; i++ ){
				dist = Vector3.Distance(tempTargetList[i].transform.position, transform.position);
				
				if( dist < compareVal){ // get closest escape goal to me
					compareVal = dist;
					ret = tempTargetList[i];
				}
				
			}
			
			target = ret;
		}
	
	}
	/// <summary>
	/// The parameter shadows the target field; only whether it is null matters.
	/// </summary>
	public void SpiderCheckTarget( GameObject target){
		if(target == null) state = 9; // spider monkey escape in defeat
	}
	
	public void GoForClosest(){
		goForClosest = true;
	}
	
	public void JumpEqualHeight(){
		jumpEqualHeight = true;
	}
	
	/// <summary>
	/// Starts the hole transfer: keeps horizontal velocity, drops vertical velocity and picks a
	/// random exit hole for growState 2.
	/// </summary>
	public void SendIntoHole(Vector3 tempPos){
		int randNum = Random.Range(0, GameManager.holeGOArray.Length);
		lerpFromPos = transform.position;
		holeAPos = tempPos;
		holeBPos = GameManager.holeGOArray[randNum].transform.position;
		Vector3 tempVal = m_rigidbody.velocity;
		tempVal.y= 0;
		m_rigidbody.velocity = tempVal;
		
		growState = 2;
		DdFn.PlayAnySound("HoleIn", 0.5f , Random.Range(0.9f,1.2f));
	}
	
	
	/// <summary>
	/// Only damage.x is used.
	/// </summary>
	public void ApplyDamage(Vector4 damage){
		health -= damage.x;
		gotHit = true;
		if(monkeyType == GameManager.spareThisMonkey) DdFn.PlayAnySoundNoTime("Buzzer", 2, 1, false);
	}
	
	/// <summary>
	/// Each call schedules its own reset 1.5 s later.
	/// </summary>
	public void StickInPoo (float stickSpeed){
		pooStuck = stickSpeed;
		Invoke("UnstickInPoo",1.5f);
	}
	
	public void UnstickInPoo () {
		pooStuck = 1;
	}
	/// <summary>
	/// Skipped once the monkey is dying; type 4 drops explosive poo.
	/// </summary>
	public void CreatePoo () {
	
		if(state != 10){
		GameObject tempPoo = null;
		if(monkeyType != 4){
			DdFn.PlayAnySound("MonkeyMakePoo", 0.75f, Random.Range(0.95f,1.2f));
			tempPoo = Instantiate(Resources.Load("PooPrefab"), transform.position, Quaternion.identity) as GameObject;
		}
		if(monkeyType == 4){
			DdFn.PlayAnySound("MonkeyMakePooMetal", 0.75f, Random.Range(0.95f,1.2f));
			tempPoo = Instantiate(Resources.Load("PooExplosivePrefab"), transform.position, Quaternion.identity) as GameObject;
		}
		
		tempPoo.GetComponent<Collider>().enabled = true;
		// This monkey's collider is briefly enabled around IgnoreCollision and then turned back
		// off, so the new poo and this monkey are set not to collide.
		bool wasDisabled = false;
		if(!gameObject.GetComponent<Collider>().enabled){
			
			gameObject.GetComponent<Collider>().enabled = true;
			wasDisabled = true;
		}
		Physics.IgnoreCollision ( this.gameObject.GetComponent<Collider>(), tempPoo.GetComponent<Collider>() );
		if(wasDisabled == true ) {
			gameObject.GetComponent<Collider>().enabled = false;
			wasDisabled = false;
		}
		
		}
	}
	
	public void SpeedBoost( float zoomSpeed ){
		DdFn.PlayAnySound("SpeedBoost", Random.Range(0.6f, 0.7f), Random.Range(0.99f, 1.4f));
		speedBoost = zoomSpeed;
	}
	
	/// <summary>
	/// Ignored in game mode 1 and while dying; otherwise restarts the jump through state 0.5.
	/// </summary>
	public void ApplyJump( float parameter ){
		if(GameManager.gameMode != 1 && state != 10){
			m_animation.CrossFade("Jump", 0.1f);
			state = 0.5f;
		}
	}
	
	/// <summary>
	/// With addScore it awards points for every kind except the spared one, then updates the counts
	/// before destroying the object.
	/// </summary>
	public void DestroyMe(bool addScore){
	
		if(addScore == true && monkeyType != GameManager.spareThisMonkey){
			GameObject flashTextGO = (GameObject)Instantiate(Resources.Load("RisingTextPrefab"), transform.position + Vector3.up * 0.5f, Quaternion.identity);
			Transform textXF = flashTextGO.transform.Find("Canvas/Text");
			
			int tempScoreVal = 0;
			// Repeated kills of the same kind double the base score per combo step, up to 4 steps:
			// a third type 1 kill in a row scores 25 × 4 = 100, and the cap gives 16 times.
			if(monkeyType == GameManager.lastMonkeyKilled) {
				GameManager.killComboCount ++;
				GameManager.killComboCount = Mathf.Min(4, GameManager.killComboCount);
				tempScoreVal = scoreValue[monkeyType];
				
				for( int i = 0; i < GameManager.killComboCount; i++) tempScoreVal *= 2;
			}
			// A different kind resets the combo and scores only its base value.
			if(monkeyType != GameManager.lastMonkeyKilled) {
				GameManager.lastMonkeyKilled = monkeyType;
				GameManager.killComboCount = 0;
				tempScoreVal = scoreValue[monkeyType];
			}
			textXF.gameObject.SendMessage("ChangeText","+"+tempScoreVal, SendMessageOptions.DontRequireReceiver);
			textXF.gameObject.SendMessage("ChangeGoldness",new Vector4(GameManager.killComboCount,0,0,0), SendMessageOptions.DontRequireReceiver);
			GameManager.matchScore += tempScoreVal;
			GameManager.monkeysDefeated ++;
			
			// Pitch rises with the combo: 4 steps give 0.8 on the lerp, about 1.76.
			float pitchMod = GameManager.killComboCount / 5.0f;
			float sfxPitch = Mathf.Lerp(0.8f, 2.0f, pitchMod);
			DdFn.PlayAnySound("MonkeyDestroy", 0.5f,sfxPitch);
		
		}
	
	
		if(monkeyType != GameManager.spareThisMonkey) GameManager.monkeysTotal ++;
		GameManager.monkeyCount --;
		// Killing the spared kind sets spareThisMonkey to -2, which no monkeyType in scoreValue's
		// range matches.
		if(addScore == true && monkeyType == GameManager.spareThisMonkey) GameManager.spareThisMonkey = -2;
		Destroy(gameObject);
	}
}
