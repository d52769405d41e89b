/*
 * Plays the win sequence: WinIn starts at time -2 and is advanced by unscaled time. Past 1 it
 * freezes the game with timeScale 0, and past 2.5 it plays WinOut and spawns the level-end stats.
 * The object is destroyed once WinOut completes.
 */
using UnityEngine;

[System.Serializable]
public class UIWinAction : MonoBehaviour {

	private int state = 0;
	
	public void Start () {
		animation.Play("WinIn");
		animation["WinIn"].time = -2;
		if (PlayerPrefs.GetInt("VibrationLevel") >= 1) Handheld.Vibrate();
		DdFn.PlayAnySoundDelay("Win", 1.5f, 1.0f, 1.33333f);
		//CPWinTheme
		AudioSource tempAud = DdFn.PlayAnySoundDelay("CPWinTheme", 1, 1.0f, 1.66666f);
		// e.g. a musicVolume of 1 gives 1.5 × 0.3 = 0.45.
		tempAud.volume = 1.5f*(GameManager.musicVolume*0.3f); 
	}
	
	public  void Update () {
		if(state == 0) { //win in
			// Unscaled time keeps this advancing after timeScale is set to 0 below.
			animation["WinIn"].time += 1f * Time.unscaledDeltaTime;
			if (animation["WinIn"].time > 1)  Time.timeScale = 0f;
			if (animation["WinIn"].time > 2.5f) { //out time
				animation.Play("WinOut");
				Instantiate( Resources.Load("UILevelEndStats"), Vector3.zero, Quaternion.identity);
				state = 1;
			}
		}

		if(state == 1) { //win out
			animation["WinOut"].time +=1 * Time.unscaledDeltaTime;
			if (animation["WinOut"].normalizedTime > 1) {
				Destroy(gameObject);
				state = 2;
			}
		}
	}
}
