/*
 * Shows the match score. The displayed value counts toward GameManager.matchScore by up to 1000
 * points per second of scaled time, and the label jiggles while the value changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScore : MonoBehaviour {

	public Text textGO;
	
	public int scoreDisplay;
	public bool isJiggling;
	// Use this for initialization
	public virtual void  Start () {
	
	}
	
	// Update is called once per frame
	public virtual void  Update () {
		if(GameManager.matchScore > scoreDisplay){
			// The int cast truncates each step: at 60 fps a frame adds 16 rather than 16.67, and
			// the clamp below stops the count at the target.
			scoreDisplay = (int)(scoreDisplay + 1000f*Time.deltaTime);
			
			if(scoreDisplay > GameManager.matchScore){scoreDisplay = GameManager.matchScore;}
			
			if(!animation.IsPlaying("JiggleScore")){	isJiggling = true;}
		}
		
		if(GameManager.matchScore < scoreDisplay){
			scoreDisplay = (int)(scoreDisplay - 1000f*Time.deltaTime);
			
			if(scoreDisplay < GameManager.matchScore){scoreDisplay = GameManager.matchScore;}
			
			if(!animation.IsPlaying("JiggleScore")){	isJiggling = true;}
		}
		
		if(isJiggling == true){
			animation.Play("JiggleScore");
			isJiggling = false;
		}
		
		textGO.text = "Score:  " + scoreDisplay;
		
		
	}
}
