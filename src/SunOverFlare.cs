/*
 * Fades and scales a flare quad by whether anything blocks the line from it to the main camera,
 * and dims it after a touch. Each frame a raycast toward the camera, skipping layers 13 and 14,
 * pushes a 0 to 1 factor down when blocked and up when clear. Gain is a smoothstep of that factor
 * up to the global maximum, tripled for the moon and scaled by the touch multiplier.
 */
using UnityEngine;

[System.Serializable]
public class SunOverFlare : MonoBehaviour {
	
	float currentGain;
	float gainLerpFactor;
	float touchGainMultiplier;
	float touchTimer;
	bool isTouched;
	public bool isMoon = false;
	float moonFactor = 1;
	
	public SunOverFlare(){
		gainLerpFactor = 1;
		touchGainMultiplier = 1;
	}
	
	public virtual void Start(){
		if(isMoon == true) moonFactor = 3;
	}
	
	public virtual void Update () {
	
		var layerMask = 1 << 13;
		layerMask |= 1 << 14;
		layerMask=~layerMask;
		var sunVect = Camera.main.transform.position - transform.position;
		
		if(Physics.Raycast(transform.position,sunVect,sunVect.magnitude,layerMask)){
			// The shader gets the previous frame's gain, since it is recomputed only below.
			GetComponent<Renderer>().material.SetFloat("_Gain",currentGain);	
			gainLerpFactor -= 2*Time.deltaTime;			
		}
		else{
			GetComponent<Renderer>().material.SetFloat("_Gain",currentGain);	
			gainLerpFactor += 2*Time.deltaTime;			
		}
		
		currentGain = Mathf.SmoothStep(0,GameManager.maxSunBrightness*moonFactor*touchGainMultiplier,gainLerpFactor);
		gainLerpFactor = Mathf.Clamp(gainLerpFactor,0,1);
		
		Vector3 scale = transform.localScale;
		scale.x = 1+(currentGain*0.6f);
		scale.x = Mathf.Min(scale.x,4);
		scale.y = scale.x;
		scale.z = scale.x;
		transform.localScale = scale;
		if(transform.gameObject.name == "HalfMoonOverFlareQuad") transform.localScale = new Vector3(2.5f,2.5f,2.5f);

		//touch timerd
		touchTimer -= 1*Time.deltaTime;
		if(touchTimer <= 0){
			// At 0.25 per second the multiplier climbs from 0.2 back to 1 in about 3.2 seconds.
			touchGainMultiplier += 0.25f*Time.deltaTime;
			touchGainMultiplier = Mathf.Clamp(touchGainMultiplier,0,1);
			isTouched = false;
		}
	}
	
	public virtual void ApplyTouch(Vector4 tch){
		// Touch needs a maximum brightness above 2; otherwise no dimming happens.
		if(GameManager.maxSunBrightness <= 2) return; //ignore touch for 2 not so bright semis
		isTouched = true;
		touchGainMultiplier = 0.2f; //set to low
		touchTimer = 8;
	}
	
}
