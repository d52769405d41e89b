using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Toggles VibrationLevel between 0 and 1; imageVol needs at least two images, one per level.
/// </summary>
public class VibrationButtonAction : MonoBehaviour {

	public Image[] imageVol;

	// Use this for initialization
	public void Start () {

		imageVol[0].enabled = false;
		imageVol[1].enabled = false;

		// A stored level outside 0..1 would index past imageVol.
		imageVol[ PlayerPrefs.GetInt("VibrationLevel") ].enabled = true;

		//hide button if phone does not support vib
		if (SystemInfo.supportsVibration == false) this.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	public void Update () {
	
	}

	public void PressMe () {

		if (this.animation.isPlaying) this.animation.Stop();
		DdFn.PlayAnySound("UIButtonPress", 0.7f, 1);
		this.animation.Play("SoundButtonJiggle");

		int vol = PlayerPrefs.GetInt("VibrationLevel");
		vol ++;
		// Wraps 1 back to 0; the else buzzes only when switching on.
		if (vol > 1) vol = 0;
		//turn on vibration if turning from 0 to 1
		else Handheld.Vibrate();

		imageVol[0].enabled = false;
		imageVol[1].enabled = false;

		imageVol[vol].enabled = true;

		PlayerPrefs.SetInt("VibrationLevel", vol);
		GameManager.vibrationLevel = vol;
	}
}
