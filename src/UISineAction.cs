using UnityEngine;

public class UISineAction : MonoBehaviour {

	int state = 0;
	// Use this for initialization
	public virtual void  Start () {
		animation.Play("SineClose");
		// Starting at -4 holds the closing wipe back for four seconds of unscaled time.
		animation["SineClose"].time = -4;
	
	}
	
	// Update is called once per frame
	public virtual void  Update () {
		
		if(state == 0){
			animation["SineClose"].time += 1*Time.unscaledDeltaTime;
		}
		
		if(state == 1){
			animation["SineOpen"].time += 1*Time.unscaledDeltaTime;
		}
	
	}
	
	public virtual void ApplyOpen(){
		animation.Play("SineOpen");
		animation["SineOpen"].time = 0f;
		// State 1 advances the open clip in Update on unscaled time.
		state = 1;
	}
}
