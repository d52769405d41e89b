/*
 * Destroys its object on the first frame it is found without a parent.
 */
using System;
using UnityEngine;

[Serializable]
public class DestroyIfNoParent : MonoBehaviour 
{

    public virtual void Start() {
    }
    
    public virtual void Update() {
		if (transform.parent == null) {
			Destroy(gameObject);
		}
    }
}
