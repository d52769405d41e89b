/*
 * Controls the spinner's pull handle. PressMe grabs it (state 1) and it follows the pointer's y.
 * ReleaseMe (state 3) starts a spin when it is let go low enough, and the handle then floats back
 * up into the tick-down jiggle (state 0). After any state, Update pins x to 75% of the screen
 * width and clamps y between 25% and 60% of the screen height. FreezeSelf sets state -1, which
 * leaves only that pinning active. The spin counter text turns red and jiggles when no spins
 * remain.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UISpinnerDotAction : MonoBehaviour {

	private int state = 3;
	public RectTransform rect ;
	private float lerpFactor= 1;
	private float textLerp= 1;
	private int textState =0;
	public Text spinCountText;
	/// <summary>
	/// Starts at 10 so the first downward drag frame plays the crank sound immediately.
	/// </summary>
	private float dragCounter =10f;
	private float lastPos;
	
	public void Start () {
		rect = (RectTransform)gameObject.GetComponent(typeof(RectTransform));
		spinCountText.text ="x"+PlayerPrefs.GetInt("CurrentSpins");
		if (PlayerPrefs.GetInt("CurrentSpins") <= 0) spinCountText.color = new Color(0.96f, 0.019f, 0.019f, 1f); //red
	}
	
	public  void Update () {

		if(state == 0) {//tick down
			lerpFactor += 7* Time.unscaledDeltaTime;
			var  tempScale =  transform.localScale;
			tempScale.x = DdFn.JiggleLerp(0.2f,  3, 1, lerpFactor, 2, 0.50f);
			transform.localScale = tempScale;
			tempScale =  transform.localScale;
			// Setting y to 1/x keeps the area constant while the handle squashes and stretches.
			tempScale.y = 1/transform.localScale.x;
			transform.localScale = tempScale;
		}
		if(state == 1) {//held down
			lastPos = transform.position.y;
			var tempPOS = transform.position;
			  tempPOS.y = Input.mousePosition.y;
			transform.position = tempPOS;
			 tempPOS =  transform.position;
			tempPOS.y = Mathf.Clamp(transform.position.y, Screen.height*0.25f,Screen.height*0.6f);
			transform.position = tempPOS;

			// Only downward motion advances the counter, so the sound repeats at most every 0.15 s
			// while pulling down.
			if (lastPos > transform.position.y+0.001f) {
				dragCounter +=  1f * Time.unscaledDeltaTime;
				if (dragCounter > 0.15f) { //CrankDown
					DdFn.PlayAnySound("CrankDown", 0.7f, 1.0f);
					dragCounter = 0;
				}
			}
		}
		if(state == 3) {//floaty boi
			var tempPOS = transform.position;
			// Rises at 5000 pixels per second until it reaches the 60% clamp, then moves to state
			// 0.
			tempPOS.y = transform.position.y + 5000 * Time.unscaledDeltaTime;
			transform.position = tempPOS;
			if (GameManager.spinnerSpinning == false) {
				var tempScale = transform.localScale;
				tempScale.x = transform.localScale.x - 10 * Time.unscaledDeltaTime;
				transform.localScale = tempScale;
				if (transform.position.y >= Screen.height*0.6f) {
					state = 0;
					lerpFactor = 1;
				}
			}
			if (GameManager.spinnerSpinning == true) if (transform.position.y >= Screen.height*0.6f) {
				state = 0;
				// While a spin runs, the tick-down starts at 10 instead of 1.
				lerpFactor = 10;
			}
		}
		
		//set stationary position
		var stationaryPos= transform.position;
		stationaryPos.x = Screen.width*0.75f;
		transform.position = stationaryPos;
		stationaryPos =  transform.position;
		stationaryPos.y = Mathf.Clamp(transform.position.y, Screen.height*0.25f,Screen.height*0.6f);
		transform.position = stationaryPos;
		
		if (textState == 1) {
			textLerp += 7 * Time.unscaledDeltaTime;
			var textScale =  spinCountText.gameObject.transform.localScale;
			textScale.x = DdFn.JiggleLerp(0.30f,  2, 1, textLerp, 2, 0.50f);
			 spinCountText.gameObject.transform.localScale = textScale;
			textScale =  spinCountText.gameObject.transform.localScale;
			 textScale.y = 1/ spinCountText.gameObject.transform.localScale.x ;
			 spinCountText.gameObject.transform.localScale = textScale;
		}
	}
	
	public virtual void PressMe() {
		if (state == 0 && GameManager.spinnerSpinning == false) {
			state = 1;
			var tempScale =  transform.localScale;
			tempScale.x = 1f;
			 transform.localScale = tempScale;
			tempScale =  transform.localScale;
			tempScale.y = 1f;
			transform.localScale = tempScale;
		}
	}
	
	public virtual void ReleaseMe() {
		state = 3;
		var tempScale = transform.localScale;
		tempScale.x = 1f;
		 transform.localScale = tempScale;
		tempScale =  transform.localScale;
		tempScale.y = 1f;
		transform.localScale = tempScale;
		
		DdFn.PlayAnySound("CrankRelease", 1f, 1.0f);

		// Only triggers near the bottom of the track; on a 1000-pixel screen the handle moves
		// between 250 and 600, and release must be at 350 or lower.
		if (transform.position.y <= Screen.height*0.35f && GameManager.spinnerSpinning == false) { //PULL BEHAVIOR
			if (PlayerPrefs.GetInt("CurrentSpins") > 0) {
				DdFn.PlayAnySound("SpinnerSpinning", 0.9f, 1.0f);
				GameManager.spinnerSpinning =true;
				DdFn.FadeSound(GameManager.currentMusic, 10f, 0);
			}
			var spins =PlayerPrefs.GetInt("CurrentSpins");
			// Spins are never decremented below zero.
			if (spins > 0) PlayerPrefs.SetInt("CurrentSpins",spins-1);
			
		
			if (PlayerPrefs.GetInt("CurrentSpins") <= 0) {
				textState = 1;
				textLerp = 1;
				spinCountText.color = new Color(0.96f, 0.019f, 0.019f, 1f);
			}
			spinCountText.text = "x" + PlayerPrefs.GetInt("CurrentSpins");
		}
	}
	
	/// <summary>
	/// Called through SendMessage by the spinner panel once a spin ends.
	/// </summary>
	public virtual void UpdateSpinText() {
		var spins =PlayerPrefs.GetInt("CurrentSpins");
		if (spins <= 0) {
			textState  = 1;
			textLerp = 1;
			spinCountText.color = new Color(0.96f, 0.019f, 0.019f, 1f);
		}
		if (spins > 0) spinCountText.color = new Color(0.98f, 0.831f, 0.305f, 1f); //yellow
		spinCountText.text = "x" +spins;
	}
	
	public virtual void FreezeSelf() {
		state = -1;
	}
}
