using UnityEngine;

/// <summary>
/// Follows a target's position; once the target is null, this object destroys itself after 1
/// second.
/// </summary>
[System.Serializable]
public class DdAttach : MonoBehaviour 
{
	public GameObject target ;

	// Use this for initialization
	public virtual void Start () 
	{
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		//Copy the target position with this script until there is no target to copy, BUT self destroy after 1 second
		if(target != null)transform.position = target.transform.position ;
		else Destroy(gameObject, 1) ;
	}
	
	public virtual void Follow ( GameObject GO )
	{
		target = GO ;
	}
}
