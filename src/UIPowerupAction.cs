using UnityEngine;

public class UIPowerupAction : MonoBehaviour {
	
	public float holdTimeScale = 1f;
	public bool isTimewarp;
	// Use this for initialization
	public virtual void  Start () {
		GameManager.powerUpGO = gameObject;
		animation.Play("JigglePowerUp");
		// Speed 0 parks the clip; LateUpdate advances it by hand on unscaled time, so it plays
		// even while the game is frozen.
		animation["JigglePowerUp"].speed = 0.0f;
		animation["JigglePowerUp"].normalizedTime = 0f;
		
		//handle the time and pause warp crap
		if(GameManager.disablePause == false){holdTimeScale = Time.timeScale;}
		// The time scale to restore afterwards: the current one, overridden by the level's slow
		// scale while a time warp is active.
		if(GameManager.isTimeWarping == true){holdTimeScale = GameManager.levelSlowTimeScale;}
		
		//Make a powerup slomotionator
		if(isTimewarp == true){
			holdTimeScale = GameManager.levelSlowTimeScale;
			GameManager.isTimeWarping = true;
		}
		
		// Pause stays disabled until this object restores the time scale, so a pause cannot
		// capture the 0.1 slow-motion value.
		GameManager.disablePause = true;
		
		// Kept across scene loads so the time scale is still restored if the level changes
		// mid-effect.
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	public virtual void LateUpdate() {	
	
		if(animation["JigglePowerUp"] == null){print("Animation not found");}
	
		animation["JigglePowerUp"].time += 0.75f*Time.unscaledDeltaTime;
		
		if(animation["JigglePowerUp"].normalizedTime>= 0.15f){
			// Between 15% and 80% of the clip the world runs at a tenth of normal speed.
			Time.timeScale = 0.1f;
			if(animation["JigglePowerUp"].normalizedTime>= 0.8f){
				Time.timeScale = holdTimeScale;
				if(isTimewarp == true){Time.timeScale = GameManager.levelSlowTimeScale;}
			}
		}
		
		
		if(!animation.IsPlaying("JigglePowerUp")){
			Time.timeScale = holdTimeScale;
			if(isTimewarp == true){Time.timeScale = GameManager.levelSlowTimeScale;}
			print ("Resetting time scale to:" + holdTimeScale);
			GameManager.disablePause = false;
			
			Destroy(gameObject);
			
		}
		
		// A newer power-up has replaced this one; it shrinks away at 5 units per second and, once
		// its scale reaches zero, restores time only if the newer one is no longer running.
		if(GameManager.powerUpGO != this.gameObject){
		Vector3 tempScale = transform.localScale;
		tempScale.x -= 5f*Time.unscaledDeltaTime;
		tempScale.y = tempScale.x;
		tempScale.z = tempScale.x;
		transform.localScale = tempScale;
		
			if(transform.localScale.x <= 0){
				if(GameManager.powerUpGO == null){
					Time.timeScale = holdTimeScale;
					if(isTimewarp == true){Time.timeScale = GameManager.levelSlowTimeScale;}
					GameManager.disablePause = false;
				}
				Destroy(this.gameObject);
			}
		}
		
	}
}
