/*
 * Empty behaviour; its start and per-frame hooks do nothing.
 */
using UnityEngine;
[System.Serializable]
public class TestShadow : MonoBehaviour {
	
	public virtual void Start(){
	}
	
	public virtual void Update(){
	}
}
