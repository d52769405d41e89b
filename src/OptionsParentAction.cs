/*
 * Toggles a panel between in and out animations on alternating presses, ignoring presses while
 * either animation plays.
 */
using UnityEngine;


[System.Serializable]
public class OptionsParentAction : MonoBehaviour 
{
	int state ; 

	public virtual void Start () 
	{
		this.animation.Play ("UIOptionsOut");
		// Jumping near the clip's end shows the panel already out at startup, matching state 0.
		this.animation["UIOptionsOut"].normalizedTime = 0.99f;
	}
	
	public virtual void Update () 
	{
		if ( state == 1 && !this.animation.isPlaying ) state = 2; 
		if ( state == 3 && !this.animation.isPlaying ) state = 0; 
	}

	public virtual void PressMe ()
	{
		if ( state == 0 ) 
		{
			this.animation.Play ("UIOptionsIn");
			state = 1;
		}

		if ( state == 2 ) 
		{
			this.animation.Play ("UIOptionsOut");
			state = 3;
			
		}
	}
}
