using UnityEngine;
[System.Serializable]
public class TestShadow : MonoBehaviour {
	
	public TestShadow(){
	}
	
	public new virtual void Start(){
	}
	
	public new virtual void Update(){
	}
}
