/*
 * Makes a cloud wobble when touched and hands out a prize at most once. ApplyTouch sets
 * shakeAmount and plays a sound, then Update swings the x and y scale around the starting scale by
 * up to a quarter, fading out as shakeAmount decays.
 */
using UnityEngine;

[System.Serializable]
public class CloudAction : MonoBehaviour 
{
	Vector2 shake ;
	float shakeAmount ;
	Vector3 startingScale ;
	
	public int givePrize = -1 ;

	// Use this for initialization
	public virtual void Start () 
	{
		startingScale = transform.localScale ;
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		shake.x = Mathf.Sin(Time.time * 50) * (startingScale.x*0.25f) ;
		shake.y = Mathf.Cos(Time.time * 50) * (startingScale.y*0.25f) ;
		
		shake.x = shake.x + startingScale.x ;
		shake.y = shake.y + startingScale.y ;
		
		// Drops 2 per second, so a touch of 1 settles in half a second; Lerp clamps, so larger
		// values only hold the full wobble longer.
		shakeAmount -= 2 * Time.deltaTime ;
		shakeAmount = Mathf.Max(0, shakeAmount) ;
		
		Vector3 newScale = transform.localScale ;
		newScale.x = Mathf.Lerp(startingScale.x, shake.x, shakeAmount) ;
		newScale.y = Mathf.Lerp(startingScale.y, shake.y, shakeAmount) ;
		transform.localScale = newScale ;
	}
	
	public virtual void ApplyTouch (Vector4 shk)
	{
		//Cloud jiggles on player touch
		shakeAmount = shk.x ;
		
		DdFn.PlayAnySound("CloudJiggle", 0.75f, UnityEngine.Random.Range(0.9f,1.2f)) ;

		//Give prize if required
		if(givePrize != -1) 
		{
			GameManager.TouchPrize(givePrize, transform.position) ;
			// Resetting to -1 keeps later touches from giving the prize again.
			givePrize = -1 ;
		}
	}
}
