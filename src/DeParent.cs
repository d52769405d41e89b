/*
 * Detaches its object from its parent once more than unparentTime seconds have passed.
 */
using System;
using UnityEngine;

[Serializable]
public class DeParent : MonoBehaviour 
{
	public float unparentTime;
	private float temp;

    public virtual void Start() {
    }
    
    public virtual void Update() {
		temp += 1 * Time.deltaTime;
		if (temp > unparentTime)
		{
			transform.parent = null;
		}
    }
}
