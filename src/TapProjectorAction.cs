/*
 * Plays a one-shot tap ring animation with sounds each time the object is enabled, tints its
 * material while it plays, and deactivates the object once it stops.
 */
using UnityEngine;

[System.Serializable]
public class TapProjectorAction : MonoBehaviour {
	public Material myMat;
	Animation myAnim;
	public Color ringColor;
	GameObject playerGO;
	public bool isProjector = false;
	
	public virtual void Start(){
		myAnim = GetComponent(typeof(Animation)) as Animation;
		this.transform.Rotate(new Vector3(90,0,0),Space.World);
		playerGO = GameObject.Find("OWPlayer");
	}
	
	public virtual void OnEnable(){
		// Unity calls the first OnEnable before Start, so myAnim is still null then and that first
		// enable plays nothing.
		if(myAnim != null){
			DdFn.PlayAnySound("TapProjector",1,Random.Range(0.85f,1.5f));
			// At 0.1 per unit, 4 units from the player gives 0.4 and whoosh volume 0.16; 10 units
			// or more gives full 0.4.
			var factor = Vector3.Distance(transform.position,playerGO.transform.position)*0.1f;
				factor = Mathf.Clamp01(factor);
			DdFn.PlayAnySound("HelicopterWhoosh",Mathf.Lerp(0,0.4f,factor),Random.Range(1.3f,1.5f));
			
			//OFFSET position by -5.6 units
			if(isProjector == false){
				var offsetY = transform.position.y - 5.6f;
				Vector3 pos = transform.position;
				pos.y = offsetY;
				transform.position = pos;
			}
			myAnim.Play();
		}
	}
	
	public virtual void Update(){
		if(myAnim.isPlaying == false) this.gameObject.SetActive(false);
		else{
			if(isProjector == true){
				myMat.SetColor("_Color",ringColor);	
			}
			else{
				myMat.SetColor("_TintColor",ringColor);						
			}
		}
	}
}
