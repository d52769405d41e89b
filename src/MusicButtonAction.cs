/*
 * Cycles the stored music volume through levels 0 to 3, shows only the matching imageVol
 * indicator, saves the level to PlayerPrefs and applies it to GameManager and any current music.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class MusicButtonAction : MonoBehaviour
{
	public Image[] imageVol;

	public virtual void Start()
	{
		imageVol[0].enabled = false;
		imageVol[1].enabled = false;
		imageVol[2].enabled = false;
		imageVol[3].enabled = false;
		// The saved level indexes imageVol directly, so imageVol needs at least four entries; an
		// unset key reads as 0.
		imageVol[PlayerPrefs.GetInt("MusicVolume")].enabled = true;
	}

	public virtual void Update()
	{
	}

	public virtual void PressMe()
	{
		if (gameObject.animation.isPlaying)
		{
			gameObject.animation.Stop();
		}
		DdFn.PlayAnySound("UIButtonPress", 0.7f, 1f);
		gameObject.animation.Play("SoundButtonJiggle");
		int volume = PlayerPrefs.GetInt("MusicVolume");
		volume++;
		if (volume > 3)
		{
			volume = 0;
		}
		imageVol[0].enabled = false;
		imageVol[1].enabled = false;
		imageVol[2].enabled = false;
		imageVol[3].enabled = false;
		imageVol[volume].enabled = true;
		PlayerPrefs.SetInt("MusicVolume", volume);
		GameManager.musicVolume = volume;
		if (GameManager.currentMusic != null)
		{
			// Maps level 0–3 onto an audio volume: level 1 gives 0.333, level 3 gives 0.999.
			GameManager.currentMusic.volume = GameManager.musicVolume * 0.333f;
		}
	}
}
