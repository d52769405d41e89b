using UnityEngine;

/// <summary>
/// Fades a named material float toward floatEnd once floatDelay seconds have passed.
/// </summary>
[System.Serializable]
public class ChangeMatFloat : MonoBehaviour 
{
	public string floatName ;
	public float floatStart ;
	public bool startFloatSameAsMaterial ;
	public float floatEnd ;
	public float floatSpeed ;
	public float floatDelay ;
	
	float floatDelta ;
	
	float currentFloat ;
	
	float timer ;

	// Use this for initialization
	public virtual void Start () 
	{
		if(startFloatSameAsMaterial == true)
		floatStart = GetComponent<Renderer>().material.GetFloat(floatName) ;
		
		currentFloat = floatStart ;
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		GetComponent<Renderer>().material.SetFloat(floatName, currentFloat) ;
		timer += 1 * Time.deltaTime ;
		
		if(timer >= floatDelay)
		{
			//move through delta based on speed
			floatDelta += floatSpeed * Time.deltaTime ;
			//Update current pos
			currentFloat = Mathf.Lerp(floatStart, floatEnd, floatDelta) ;
		}
	}
}
