using UnityEngine;

[System.Serializable]
public class TestPart : MonoBehaviour {

	public TestPart(){
	}

	public new virtual void Start(){
		// Stops emission at start; particles come only from explicit emits.
		GetComponent<ParticleSystem>().emissionRate = 0;
	}

	public new virtual void Update(){
	}
}
