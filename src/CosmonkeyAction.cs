using UnityEngine;

/// <summary>
/// state -1 waits for the match to start, 0 flies around, 10 falls after being hit.
/// </summary>
[System.Serializable]
public class CosmonkeyAction : MonoBehaviour 
{
	Vector3 aimPos ;
	Vector3 targetDir ;
	
	public int state ;
	
	float timer ;
	float lifeTimer ;

	// Use this for initialization
	public virtual void Start () 
	{
		// Every counted monkey must leave through DestroyMe, which takes this count back down.
		GameManager.monkeyCount = GameManager.monkeyCount + 1 ;
		GameManager.allMonkeysInMatch = GameManager.allMonkeysInMatch + 1 ;
		
		aimPos.x = UnityEngine.Random.Range(-3f, 3f) ;
		aimPos.y = UnityEngine.Random.Range(1f, 3f) ;
		aimPos.z = UnityEngine.Random.Range(-3f, 5f) ;
		
		//Spawn high above the arena
		Vector3 spawnPos = transform.position ;
		spawnPos.x = UnityEngine.Random.Range(-5f,5f) ;
		spawnPos.y = 20 ;
		spawnPos.z = UnityEngine.Random.Range(-5f,5f) ;
		transform.position = spawnPos ;
		
		//Lifetime is 10 seconds
		lifeTimer = 0 ;
		
		//Check if Cosmonkey is available for spawning, if we just started a match then no, not available
		if(!GameManager.matchStarted)
		{
			state = -1 ;
		}
		
		//Base scale
		transform.localScale = new Vector3(1.5f,1.5f,1.5f) ;
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		//Cosmonkey is dormant
		if(state == -1)
		{
			//Reactivate post match countdown
			if(GameManager.matchStarted == true)
			{
				gameObject.SetActive(true) ;
				state = 0 ;
			}
		}
		
		//Only count down lifespan starting in active mode
		if(state >= 0)
		lifeTimer += 1 * Time.deltaTime ;
		
		//Regular Cosmonkey fly-around for a lifetime of 10 seconds
		if(state == 0)
		{
			targetDir = aimPos - transform.position ;
			// The 1000 magnitude limit means only the direction turns, at up to 10 radians per
			// second.
			transform.forward = Vector3.RotateTowards(transform.forward, targetDir, 10 * Time.deltaTime, 1000) ;
			transform.Translate(0, 0, 20 * Time.deltaTime) ;
			
			timer += 1 * Time.deltaTime ;
			
			//Give a semi-random target to aim at around the arena, refresh every 0.2 seconds
			if(lifeTimer < 10)
			{
				//Monkey found his target, or the timer ran out
				if(Vector3.Distance(transform.position, aimPos) < 1 || timer > 0.2f)
				{
					// These are integer Range calls, so the max is excluded: x lands in -3 to 2, y
					// in 1 to 2, z in -3 to 4.
					aimPos.x = UnityEngine.Random.Range(-3, 3) ;
					aimPos.y = UnityEngine.Random.Range(1, 3) ;
					aimPos.z = UnityEngine.Random.Range(-3, 5) ;
					
					timer = 0 ;
				}
			}
			//After 10 seconds, try to fly away
			else
			{
				aimPos.x = 0 ;
				aimPos.y = 20 ;
				aimPos.z = 0 ;
				
				//Mark me for destruction
				if( Vector3.Distance(transform.position, aimPos) < 1 )
				{
					DetachRocketTrail() ;
					DestroyMe(false) ;
				}
			}
			
			//Clamp to valid ground
			Vector3 clampedPos = transform.position ;
			// Keeps the monkey from flying below ground level 0.
			clampedPos.y = Mathf.Max(clampedPos.y, 0) ;
			transform.position = clampedPos ;
		}
		
		//After damage state
		if(state == 10)
		{
			//On first hit, activate ragdoll
			if(animation["Death"].normalizedTime == 0)
			{
				//Enable physics and pop upwards
				rigidbody.isKinematic = false ;
				animation.CrossFade("Death", 0.1f) ;
				rigidbody.velocity = new Vector3(0,10,0) ;
			}
			
			//Pull down
			Vector3 fallVelocity = rigidbody.velocity ;
			fallVelocity.y -= 20 * Time.deltaTime ;
			rigidbody.velocity = fallVelocity ;
		
			//Modify ragdoll speed to what it is in the animation, hides variable animation speed
			animation["Death"].normalizedTime += 0.1f * Time.deltaTime ;
			
			//Immediate ground up hit death check
			bool terrainCheckRay = Physics.Raycast(transform.position, -transform.up, 0.2f) ;
			//Confirm ground hit or fall out of bounds, whichever missed line catches first
			if(terrainCheckRay == true && (animation["Death"].normalizedTime > 0.25f))
			{
				//Can do a terrain hit effect here
				GameObject effectParticle = Instantiate(Resources.Load("Rays"), transform.position, transform.rotation) as GameObject ;
				
				DetachRocketTrail() ;
				DestroyMe(true) ;
			}
			// A monkey that falls below -50 is removed and still scores.
			if(transform.position.y < -50)
			{
				DestroyMe(true) ;
			}
		}
	}

	public virtual void DestroyMe ( bool addScore)
	{
		if(addScore == true)
		{
			//Add score from a star from the sky with both score AND a special effect
			GameObject risingPrompt = Instantiate(Resources.Load("RisingTextPrefab"), transform.position+Vector3.up*0.5f, Quaternion.identity) as GameObject ;
			// A defeated monkey is worth 10000 points.
			var promptPoints = 10000 ;
			Transform textXF = risingPrompt.transform.Find("Canvas/Text");
			textXF.gameObject.SendMessage("ChangeText", "+" + promptPoints.ToString(), SendMessageOptions.DontRequireReceiver);
			GameManager.matchScore = GameManager.matchScore + promptPoints ;
			
			//Add to the score counter if the monkey is defeated rather than just being removed from the stage
			GameManager.monkeysDefeated = GameManager.monkeysDefeated + 1 ;
		}
		// monkeysTotal goes up on every exit unless spareThisMonkey is 6.
		if(GameManager.spareThisMonkey != 6)GameManager.monkeysTotal = GameManager.monkeysTotal + 1 ;
		
		GameManager.monkeyCount = GameManager.monkeyCount - 1 ;
		Destroy( gameObject ) ;
	}

	public virtual void ApplyDamage (Vector4 damage)
	{
		//Trigger a state change when the palyer destroys me
		state = 10 ;
	}

	public virtual void DetachRocketTrail ()
	{
		Transform atrail = this.transform.Find("RocketTrail");
		if(atrail != null)
		{
			// The 5 second destroy is set before unparenting, so the trail fades apart from the
			// monkey.
			Destroy(atrail.gameObject, 5) ;//destruction continues after death
			
			atrail.parent = null ;
		}
	}
}
