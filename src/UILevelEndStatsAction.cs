/*
 * Slides the level-end stats panel by driving the UILevelEndIn clip's time by hand with unscaled
 * time. In state 0 it moves forward after a one-second delay and plays an entry sound once. After
 * GoAway it moves backward from the clip's end in state 3.
 */
using UnityEngine;

[System.Serializable]
public class UILevelEndStatsAction : MonoBehaviour 
{
	public int state;
	bool playedIn;
	
	void Start () 
	{
		
		transform.animation.Play("UILevelEndIn");
		transform.animation["UILevelEndIn"].time = -1;
	}
	
	void Update () 
	{
		if(state == 0)
		{
			transform.animation["UILevelEndIn"].time += 1 * Time.unscaledDeltaTime;
			if(transform.animation["UILevelEndIn"].time > 0 && !playedIn)
			{
				DdFn.PlayAnySoundNoTime("EndStatsNoiseIn",0.7f,1,false);
				playedIn = true;
			}
		}
		
		
		if(state == 3)
		{
			transform.animation["UILevelEndIn"].time -= 1 * Time.unscaledDeltaTime;
		}
	}
	
	public virtual void GoAway()
	{
		transform.animation.Play("UILevelEndIn");
		transform.animation["UILevelEndIn"].normalizedTime = 1;
		DdFn.PlayAnySoundNoTime("EndStatsNoiseOut",0.7f,1,false);
		state = 3;
	}
}
