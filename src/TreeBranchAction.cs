/*
 * Shakes a branch during a nuke. On the first nuking frame it saves its rotation and enters state
 * 10. Each LateUpdate then blends between that rotation and one turned 90 degrees from facing the
 * world origin. The blend strength ramps up to full in a quarter second while nuking. After nuking
 * ends it decays over two seconds, and then the branch returns to state 0.
 */
using UnityEngine;

[System.Serializable]
public class TreeBranchAction:MonoBehaviour
{
	public object monkeyCount = null;
	public RaycastHit hit;
	float state = 0;
	float prevState;
	int tempInt;
	float spawnTimer;
	Quaternion baseOrientation;
	Quaternion nukeOrientation;
	float nukeRotMultiply = 1;
	float temp;
	float tempDecel;
	float phaseOffset;

	void Start()
	{
		state = 0;
	}
	
	void LateUpdate () 
	{
		if(GameManager.isNuking == true)
		{
			if(state != 10)
			{
				prevState = state;
				nukeRotMultiply = 0;
				state = 10;
				temp = 0;
				tempDecel = 1;
				phaseOffset = Random.Range(0,2*Mathf.PI);
				baseOrientation = transform.rotation;
			}
		}
		
		if(state == 10)
		{
			Transform cachexform = transform;
			cachexform.LookAt(Vector3.zero);
			cachexform.Rotate(Vector3.up*-90);
			nukeOrientation = cachexform.rotation;
			
			// The wobble swings between 0.5 and 1.0. phaseOffset gives each branch its own speed
			// and phase.
			temp = Mathf.Sin(Time.time*40*(phaseOffset*0.05f+1) + phaseOffset) * 0.25f + 0.75f;
			temp *= nukeRotMultiply;
			
			if(GameManager.isNuking == true)
			{
				nukeRotMultiply += 4f * Time.deltaTime;
				nukeRotMultiply = Mathf.Min(nukeRotMultiply, 1);
			}
			else
			{
				tempDecel -= 0.5f * Time.deltaTime;
				tempDecel = Mathf.Max(tempDecel, 0);
				nukeRotMultiply -= 1 * tempDecel * Time.deltaTime;
				nukeRotMultiply = Mathf.Max(nukeRotMultiply, 0);
				if(tempDecel <= 0){state = 0;}
			}
			
			transform.rotation = Quaternion.Lerp(baseOrientation,nukeOrientation,temp);
		}//nuke
	}//end update
}
