using UnityEngine;
using System;

/// <summary>
/// Drives the plant's state machine in LateUpdate: 0 idle, 1 eating a caught coconut, 2 lowering
/// the head back down, 3 dying by shrinking then stretching upward.
/// </summary>
[Serializable]
public class CatcherPlantAction : MonoBehaviour 
{
	GameObject headBone ;
	Vector3 headPos ;
	GameObject targetCoconut ;
	
	int state ;
	float timer ;
	float lerpFactor ;
	float lerpMin ;
	float lerpMax ;
	
	bool deathToggle ;
	
	// Use this for initialization
	public virtual void Start () 
	{
		//Find head bone, generate an error if it's absent
		Transform headObject = transform.Find("CatcherPlantMaster/BoneMaster/BoneHead") ;
		if(headObject == null)Debug.Log("Could not find catcher plant's head bone!!!") ;
		// If the head bone is missing, the log line runs and this dereference then throws, so
		// Start stops here.
		headBone  = headObject.gameObject ;
		
		//Initialitze me
		transform.forward = Camera.main.transform.position - transform.position ;
		// Facing the camera can tilt the plant; zeroing the local x angle keeps it upright and
		// only turned around its vertical axis.
		Vector3 startAngles = transform.localEulerAngles ;
		startAngles.x = 0 ;
		transform.localEulerAngles = startAngles ;
	}
	
	// Update is called once per frame
	public virtual void LateUpdate () 
	{
		//CatcherPlantAction is unusual compared to other characters in that it does the bulk of
		//its action in LateUpdate. That's because the animation has a root bone that glitches out
		//and it's easier to just write the extra code here than fix the model

		//Debug stuff
		bool debugConstantDeath = false ;

		//By default it tracks its head position to 0.1f
		if(state == 0)
		headPos.y = 0.1f ;


		//Step 1: A coconut has been swallowed
		if(state == 1)
		{
			//Start at 0 second timer, count up
			timer += 1 * Time.deltaTime ;
			//Visibly shrink coconut based on timer
			if(timer > 0.25f && targetCoconut != null)
			{
				Vector3 coconutScale = targetCoconut.transform.localScale ;
				// The scale drops 6 units per second and y and z copy x, so the shrink stays
				// uniform; from a scale of 1 it is gone in about 1/6 second.
				coconutScale.x -= 6 * Time.deltaTime ;
				coconutScale.y = coconutScale.x ;
				coconutScale.z = coconutScale.x ;
				targetCoconut.transform.localScale = coconutScale ;
				if(targetCoconut.transform.localScale.x <= 0)
				{
					DdFn.PlayAnySound("SwallowCoconut", 0.75f, UnityEngine.Random.Range(0.9f,1.2f))  ;
					// A destroyed coconut compares equal to null afterwards, so the null checks
					// above keep later frames off it.
					Destroy(targetCoconut) ;
				}
			}
			
			//End state when eat animation is done
			if(!animation.isPlaying)
			{
				//Extra coconut destruction to avoid errors
				if(targetCoconut != null)Destroy(targetCoconut) ;
				
				state = 2 ;
				lerpFactor = 0 ;
				// Starting state 2 from the current head height keeps the lowering smooth, with no
				// jump.
				lerpMin = headPos.y ;
			}
			
			//Lerp head back to ground
			headPos.y = Mathf.SmoothStep(lerpMin, lerpMax, lerpFactor) ;
			// At 20 per second the rise to the coconut's height is done in 0.05 seconds;
			// SmoothStep clamps the factor, so overshooting past 1 just holds the top.
			lerpFactor += 20 * Time.deltaTime ;
		}
		
		//Step 2: Head has gone back to the ground from eating
		if(state == 2)
		{
			//Lerp head all the way to the ground
			headPos.y = Mathf.SmoothStep(lerpMin, 0.1f, lerpFactor) ;
			// At 4 per second the head takes about 0.25 seconds to reach 0.1.
			lerpFactor += 4 * Time.deltaTime ;
			//Back to idle once the lerp is done
			if(lerpFactor >= 1)state = 0 ;
		}
		
		//Step 3: Death animation
		if(state == 3)
		{
			//Lerp increases from 0 at start every frame
			lerpFactor += 5 * Time.deltaTime ;
			
			//Shrink me into the ground
			if(lerpFactor < 1)
			{
				// For the first 0.2 seconds (factor 0 to 1 at 5 per second) the y scale falls from
				// 1 toward 0.
				float moveDelta = 1-lerpFactor ;
				
				Vector3 shrinkScale = transform.localScale ;
				shrinkScale.y = moveDelta ;
				transform.localScale = shrinkScale ;
			}
			//Stretch me into the sky
			else
			{
				// From factor 1 up to 5 the y scale comes from the jiggle curve, giving the
				// stretch.
				float stretchDelta = (1.5f-DdFn.JiggleLerp(0,1,1,lerpFactor,3f,0.5f)) * 0.25f ;
				
				Vector3 stretchScale = transform.localScale ;
				stretchScale.y = stretchDelta ;
				transform.localScale = stretchScale ;
			}
			
			//Destroy me AFTER stretching animation
			if(lerpFactor >= 5f)
			{
				// Reaching 5 takes about 1 second; DestroyMe then spawns effects and awards the
				// points.
				Instantiate(Resources.Load("Rays"), transform.position, transform.rotation);//make particle system
				DestroyMe();
			}
			
			Vector3 deathScale = transform.localScale ;
			// The y scale is kept at 0.05 or more, and x and z widen as y shrinks: y 0.2 gives x
			// and z of 1.4.
			deathScale.y = Mathf.Max(0.05f, deathScale.y) ;
			deathScale.x = 1 + (1-deathScale.y) * 0.5f ;
			deathScale.z = 1 + (1-deathScale.y) * 0.5f ;
			transform.localScale = deathScale ;
		}
		
		//Debug stuff
		if(debugConstantDeath == true)
		{
			if(deathToggle == false)
			{
				// Invoke is only queued once, because the toggle below is set straight after it.
				Invoke("DestroyMe", UnityEngine.Random.Range(0.5f,2f)) ;
				
				deathToggle = true ;
			}
			
			Vector3 posDelta = transform.position ;
			// The unit vector to the world origin is added to the plant's own position to place
			// the head.
			posDelta.Normalize() ;
			
			//Vibrate head by 0.25?
			Vector3 bobDelta = new Vector3() ;
			Vector3 stagger = new Vector3() ;
			stagger.x = UnityEngine.Random.Range(0, 1 * Time.deltaTime) ;
			stagger.y = UnityEngine.Random.Range(0, 1 * Time.deltaTime) ;
			stagger.z = UnityEngine.Random.Range(0, 1 * Time.deltaTime) ;
			bobDelta.x = Mathf.Sin( Time.time * transform.position.x*10 + stagger.x) * 0.25f ;
			bobDelta.y = Mathf.Sin( Time.time * transform.position.x*10 + stagger.y) * 0.25f ;
			bobDelta.z = Mathf.Cos( Time.time * transform.position.z*10 + stagger.z) * 0.25f ;
			
			//Set head position as move + vibrate
			Vector3 newHeadPos = headBone.transform.position ;
			newHeadPos.x = transform.position.x + posDelta.x + bobDelta.x ;
			// The head height comes from headPos, which the states above drive, plus the sine bob
			// of up to 0.25.
			newHeadPos.y = headPos.y + bobDelta.y ;
			newHeadPos.z = transform.position.z + posDelta.z + bobDelta.z ;
			headBone.transform.position = newHeadPos ;
		}
		else
		{
			//Bone WILL fly to side if it goes below this level
			headPos.y = Mathf.Max( headPos.y, 0.1f );
			//Assign inherited head position to the head
			Vector3 groundHeadPos = headBone.transform.position ;
			groundHeadPos.y = headPos.y ;
			headBone.transform.position = groundHeadPos ;
		}
	}

	/// <summary>
	/// Called with a caught coconut: the plant drops any coconut it holds, reparents the new one
	/// into its mouth and restarts the eat animation.
	/// </summary>
	public virtual void GetCoconut(GameObject GO)
	{
		//Get old coconut rid off
		if(targetCoconut != null)Destroy(targetCoconut) ;
		
		GameObject effectParticle = null ;
		
		//Make whoosh effect only if not already eating 
		if(headPos.y <= 0.11f)
		{
			Instantiate(Resources.Load("Rays"), transform.position, transform.rotation);//make particle system

			effectParticle = Instantiate(Resources.Load("WhooshPrefab"), transform.position, transform.rotation) as GameObject ;

			effectParticle.transform.parent = headBone.transform ;
			effectParticle.transform.up = -transform.forward ;
		}

		DdFn.PlayAnySound("CatchCoconut", 0.75f, UnityEngine.Random.Range(0.9f,1.2f))  ;
		//Get in new state - ascend regardless
		state = 1 ;
		timer = 0 ;
		lerpFactor = 0 ;
		lerpMin = headPos.y ;
		// lerpMax is the coconut's world height, read before it is parented to the head bone.
		lerpMax = GO.transform.position.y ;
		
		//Animate -- Prevent error on an immediate recast
		animation.Stop("Eat") ;
		animation.Play("Eat") ;
		animation["Eat"].speed = 2f ;
		
		//Use coconut world space position 
		var realCoconutPosition = GO.transform.position.y ;
		
		//Reassign targeted coconut
		targetCoconut = GO ;
		
		//Feed coconut into mouth
		targetCoconut.transform.parent = headBone.transform ;
		// The offset is along the head bone's own axes, as a local position under that bone.
		targetCoconut.transform.localPosition = new Vector3(0,0,0) + -Vector3.right * 0.11f + Vector3.up * 0.18f ;
		
		//New item
		effectParticle = Instantiate(Resources.Load("KickPrefab"), new Vector3(transform.position.x, realCoconutPosition, transform.position.z), transform.rotation) as GameObject ;
		effectParticle.transform.up = Camera.main.transform.position - effectParticle.transform.position ;
		effectParticle.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f) ;
		
		//Extra half scale for coconut 1
		if(MonkPlayerControl.currentCoconut == 1)effectParticle.transform.localScale = Vector3.Scale(effectParticle.transform.localScale , new Vector3(0.5f, 0.5f, 0.5f)) ;
	}

	/// <summary>
	/// Only a damage vector with y equal to 1 starts the death; other values are ignored.
	/// </summary>
	public virtual void ApplyDamage(Vector4 damage)
	{
		//Trigger a state change when the player destroys me
		if(damage.y == 1)
		{
			//Death animation is state 3
			state = 3 ;
			
			//Disable my forever OnTouch colider
			collider.enabled = false ;
			
			//Reset counters so they are safe for variable behavior
			timer = 0 ;
			lerpFactor = 0 ;
		}
	}

	public virtual void DestroyMe()
	{
		// The popup needs a Canvas/Text child, or the SendMessage call below throws on null.
		GameObject risingPrompt = Instantiate(Resources.Load("RisingTextPrefab"), transform.position+Vector3.up*0.5f, Quaternion.identity) as GameObject ;
		var promptPoints = 500 ;
		Transform textXF = risingPrompt.transform.Find("Canvas/Text");
		textXF.gameObject.SendMessage("ChangeText", "+" + promptPoints.ToString(), SendMessageOptions.DontRequireReceiver);
		// Every call adds 500 points.
		GameManager.matchScore += promptPoints ;
		
		Instantiate(Resources.Load("Rays"), transform.position, transform.rotation);//make particle system
		Instantiate(Resources.Load("BonkPrefab"), transform.position, transform.rotation);//make particle system

		Destroy(gameObject) ;
	}
}
