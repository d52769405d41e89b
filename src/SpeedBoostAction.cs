using UnityEngine;

[System.Serializable]
public class SpeedBoostAction : MonoBehaviour {
	
	Vector2 texOffsetA;
	float speedBoost = 1;
	Quaternion baseRot;
	Quaternion targetRot;
	Quaternion transRot;
	Vector3 targetDir;
	Transform targetTrans;
	float lerpFactor;
	int state;
	float timer;
	float extraTimer;
	public string pointToNamed;
	Color hitColor;
	Transform tempTrans; //used for placing trails

	public virtual void Start(){
		// Random 0..1 s added to the hold time so arrows hit together do not all flip back in the
		// same frame.
		extraTimer = Random.Range(0f,1f);
		
		//set base direction to random 
		var targetPos = new Vector3(Random.Range(-10f,10f),0,Random.Range(-10f,10f));
		
		//Use banana to point at  
		var bananas = GameObject.FindGameObjectsWithTag("Banana");
		if(bananas.Length >= 1){
			var anyBanana = bananas[Random.Range(0,bananas.Length)].transform; //find a random banana
			targetPos = anyBanana.transform.position;	
		}
		// A named target overrides the random banana, which overrides the random point.
		if(pointToNamed != string.Empty){
			var specificTargPoint = GameObject.Find(pointToNamed);
			if(specificTargPoint) targetPos = specificTargPoint.transform.position;
		}
		targetDir = targetPos - transform.position;		
		// Step sizes of 1000 exceed any angle, so this snaps straight to the target direction.
		transform.forward = Vector3.RotateTowards(transform.forward,targetDir.normalized,1000,1000); //make forward pointed towards target direction...
		
		//reset arrow direction so its always perfectly upright 
		transform.Rotate(Vector3.right * -90,Space.Self); //first transform vertical
		transform.Rotate(Vector3.forward * -90,Space.Self); //then transform horizontal
		Vector3 cleanAngles = transform.localEulerAngles;
		cleanAngles.x = 0; //clean the remaining rotation errors...
		transform.localEulerAngles = cleanAngles;
		// Re-read after setting x, because Unity may re-normalise the Euler triple when it is
		// written.
		cleanAngles = transform.localEulerAngles;
		cleanAngles.y = 0;
		transform.localEulerAngles = cleanAngles;
		//base rotation is the one we got...
		
		baseRot = transform.rotation;
		targetRot = baseRot; //duplicate for ref
		// This value is overwritten below; the flipped rotation comes from adding 180 to local z.
		targetRot = Quaternion.AngleAxis(180,transform.forward);
		targetTrans = transform;
		var myVal = targetTrans.localEulerAngles.z + 180;
		Vector3 targetAngles = targetTrans.localEulerAngles;
		targetAngles.z = myVal;
		targetTrans.localEulerAngles = targetAngles;
		targetRot = targetTrans.rotation;
		// targetTrans is this same transform, so the rotation must be put back after borrowing it
		// to build targetRot.
		transform.rotation = baseRot;

		hitColor = new Vector4(0.75f,0.3f,0,1);
	}
	
	public virtual void Update () {
		texOffsetA.x += 1*speedBoost*Time.deltaTime;
		GetComponent<Renderer>().materials[0].SetTextureOffset("_MainTex",texOffsetA);
		
		//speed boost glow
		if(speedBoost > 1){
			speedBoost -= 3*Time.deltaTime;
			speedBoost = Mathf.Max(speedBoost,1);
			// Glow fades with the boost, e.g. speedBoost 4 gives 3 times hitColor, reaching zero
			// at 1 after one second.
			GetComponent<Renderer>().materials[0].SetColor("_FlashColor",new Vector4( (speedBoost-1)*hitColor.r, (speedBoost-1)*hitColor.g, (speedBoost-1)*hitColor.b, 1));
		}
		
		//State 0 = waiting
		//State 1 = boosting - lerp Rot to target rot
		//State 2 = delay for boost
		//STate 3 = back to bass
		//State 4 = quick arrow travel
		
		//rotationate
		if(state == 1){ //lerp up
			transform.rotation = Quaternion.Lerp(baseRot,targetRot,lerpFactor);
			lerpFactor += 5*Time.deltaTime;
			if(lerpFactor >= 1){
				timer = 0;
				state = 2;
				hitColor = new Vector4(0.75f,0,0,1);
			}
		}
		
		//state 2
		if(state == 2){
			timer += 1*Time.deltaTime;
			// Hold time is the shared switch timer plus this arrow's random extra.
			if(timer > GameManager.speedBoostSwitchTimer+extraTimer){
				// Start the flip back from exactly 1 even if the previous frame overshot.
				lerpFactor = 1;
				timer = 0;
				state = 3;
				DdFn.PlayAnySound("SpeedTurnBack",Random.Range(0.5f,0.8f),1);
			}
		}
		
		if(state == 3){ //lerp back down
			transform.rotation = Quaternion.Lerp(baseRot,targetRot,lerpFactor);
			lerpFactor -= 5*Time.deltaTime;
			if(lerpFactor <= 0){
				lerpFactor = 0;
				state = 0;
				hitColor = new Vector4(0.75f,0.3f,0,1);
			}
		}
		
		if(state == 4){
			transform.rotation = Quaternion.Lerp(baseRot,transRot,lerpFactor);
			lerpFactor += 5*Time.deltaTime;
			if(lerpFactor >= 1){
				lerpFactor = 1;		
				state = 0;
				// The new heading becomes the base so later flips pivot around it, turned 180 on its
				// own z as in Start.
				baseRot = transRot;
				targetRot = transRot * Quaternion.AngleAxis(180, Vector3.forward);
			}
		}
		
	}
	
	public virtual void OnTriggerEnter( Collider other  ){
	
		//MONKEY TAKE BOOST
		var arrowType = other.gameObject.name;
		// Throws if the other object's name is under three characters.
		arrowType = arrowType.Substring(0,3);
		if(other.gameObject.tag == "Monkey" && arrowType != "Cos"){ //if monkey
			
			// Only an idle arrow boosts and redirects; in any other state the monkey is slowed
			// instead.
			if(state == 0){
				other.gameObject.SendMessage("SpeedBoost",2,SendMessageOptions.DontRequireReceiver);
				//CHANGE BASE DIRECTION
				transRot.SetLookRotation(-other.gameObject.transform.right,other.gameObject.transform.up);
				var rot = new Quaternion();
				rot.eulerAngles = new Vector3(-90,0,0);
				// Tilt by -90 on x to match the upright correction applied in Start.
				transRot *= rot;
				state = 4;
				lerpFactor = 0;
				
				//re-orient and lengthen the trail 
				GameObject tempTrail = Instantiate(Resources.Load("WhooshPrefab"),other.transform.position,other.transform.rotation) as GameObject;
				tempTrail.transform.parent = other.gameObject.transform;
				Vector3 trailPos = tempTrail.transform.localPosition;
				trailPos.y = tempTrail.transform.localPosition.y + 0.1f;
				tempTrail.transform.localPosition = trailPos;
			}
			else{
				other.gameObject.SendMessage("SpeedBoost",-2,SendMessageOptions.DontRequireReceiver);					
			}
		
			//trail
			GameObject runTrail = Instantiate(Resources.Load("RunTrailPrefab"),other.transform.position,other.transform.rotation) as GameObject;
			runTrail.transform.parent = other.gameObject.transform;
			Vector3 runTrailPos = runTrail.transform.localPosition;
			runTrailPos.y = runTrail.transform.localPosition.y + 0.1f;
			runTrail.transform.localPosition = runTrailPos;
			
			// Restarts the texture scroll speed and glow on every monkey hit, boosted or not.
			speedBoost = 4;
		}
	
	}
	
	public virtual void ApplyDamage( Vector4 damage  ){
	
		if(state == 0){
			DdFn.PlayAnySound("SpeedTurn",Random.Range(0.5f,0.8f),1);
			state = 1;
			lerpFactor = 0;
		}
	}
}
