/*
 * Restores the normal time scale after a slow-motion effect: once the real-time timer passes the
 * duration given to SetDuration, it plays one sound, then eases Time.timeScale back to the level's
 * base scale and destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class TimeSlowAction : MonoBehaviour
{
	float timer;
	float duration;
	float lerpFactor;
	public float baseTimeScale;
	bool playedSound;
	
	void Start()
	{	
		baseTimeScale = Time.timeScale;
		DontDestroyOnLoad(gameObject);
	}
	
	void Update()
	{
		// While time is paused the countdown stops. Unscaled time makes the timer measure real
		// seconds despite the slowdown.
		if(Time.timeScale > 0.001f)
		{
			timer += Time.unscaledDeltaTime;
			
			if(timer >= duration)
			{	
				if(!playedSound)
				{
					DdFn.PlayAnySoundNoTime("TimeUnSlow", 1.0f, 1, false);
					playedSound = true;
				}
				
				// Each frame moves the lerp 0.1 of the way from the scale captured in Start toward
				// the level's base scale.
				lerpFactor += 0.1f;
				Time.timeScale = Mathf.Lerp(baseTimeScale, GameManager.levelBaseTimeScale, lerpFactor);
				
				if(lerpFactor >= 1.0f)
				{
					Time.timeScale = GameManager.levelBaseTimeScale;
					GameManager.isTimeWarping = false;
					playedSound = false;
					Destroy(gameObject);
				}
			}
		}
	}
	
	public virtual void SetDuration(float dur)
	{
		duration = dur;
	}
}
