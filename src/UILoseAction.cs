/*
 * Plays the lose screen. Start delays the intro clip and queues the lose theme; Update runs the
 * intro, freezes game time, plays the outro and then loads the overworld for the current world.
 */
using UnityEngine;

public class UILoseAction : MonoBehaviour {

	private int state;
	
	// Use this for initialization
	public virtual void  Start () {
		animation.Play("LoseIn");
		animation["LoseIn"].time = -2;
		var tempBam = DdFn.PlayAnySoundDelay("CPLoseTheme",1.0f,1.0f,2.3f);
		tempBam.volume = 1.5f*(GameManager.musicVolume*0.3f);
	}

	// Update is called once per frame
	public virtual void  Update () {
		if(state == 0){
			// Adding unscaled delta keeps this clip moving after timeScale is set to 0 just below.
			animation["LoseIn"].time += 1*Time.unscaledDeltaTime;
			if(animation["LoseIn"].time>1){
				Time.timeScale = 0;
			}
			
			if(animation["LoseIn"].time>2.5f){
				animation.Play("LoseOut");
				state = 1;
			}
		}
		
		if(state == 1){
			animation["LoseOut"].time += 1*Time.unscaledDeltaTime;
			
			if(animation["LoseOut"].normalizedTime>=1){
				Application.LoadLevel("Overworld" + GameManager.levelIDString.Substring(0,2));
				Time.timeScale = 1f;
			}
			
		}
		
		
		
	}
}
