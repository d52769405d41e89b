/*
 * Plays a press sound and jiggle animation on each accepted press, cycling states 0 to 3; Update
 * settles states 1 and 3 once playback ends.
 */
using UnityEngine;


[System.Serializable]
public class OptionButtonAction : MonoBehaviour 
{
	int state ; 

	public virtual void Start () 
	{
	}
	
	public virtual void Update () 
	{
		// Presses in states 1 and 3 do nothing until the animation stops.
		if ( state == 1 && !this.animation.isPlaying ) state = 2; 
		if ( state == 3 && !this.animation.isPlaying ) state = 0; 
	}

	public virtual void PressMe ()
	{
		if ( state == 0 ) 
		{
			DdFn.PlayAnySound ( "UIButtonPress" , 0.7f , 1 );
			this.animation.Play ("UIOptionsJiggle" );
			state = 1;
		}

		if ( state == 2 ) 
		{
			DdFn.PlayAnySound ( "UIButtonPress" , 0.7f , 1 );
			this.animation.Play ("UIOptionsJiggle" );
			state = 3;
			
		}
	}
}
