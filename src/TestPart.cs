/*
 * Sets the attached particle system's emission rate to zero at start.
 */
using UnityEngine;

[System.Serializable]
public class TestPart : MonoBehaviour {

	public virtual void Start(){
		GetComponent<ParticleSystem>().emissionRate = 0;
	}

	public virtual void Update(){
	}
}
