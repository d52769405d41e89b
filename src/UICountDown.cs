using UnityEngine;

[System.Serializable]
public class UICountDown : MonoBehaviour
{
	AudioSource mySound;
	bool playedSound;
	
	
	// Use this for initialization
	void Start () 
	{
		Canvas tempCanv = (Canvas)GetComponent("Canvas");
		tempCanv.worldCamera = Camera.main;
		transform.animation.Play("321CountDownAnim");
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!transform.animation.IsPlaying("321CountDownAnim"))
		{
			if(GameManager.currentMusic != null)
			Destroy(GameManager.currentMusic.gameObject);
			
			// The theme is chosen randomly from 1 or 2.
			int randomS = Random.Range(1,3);
			// The stored volume is an integer, scaled by 0.43.
			GameManager.currentMusic = DdFn.PlayAnySoundNoTime("CPLevel"+randomS+"Theme",PlayerPrefs.GetInt("MusicVolume")*0.43f,1,true);
			GameManager.matchStarted = true;
			GameManager.disableCoconuts = false;
			// Removes the whole countdown object once the animation has finished.
			Destroy(transform.parent.gameObject);
		}
	}
}
