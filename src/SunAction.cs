/*
 * Forwards any touch to the first child as a fixed touch vector, ignoring the incoming value.
 */
using UnityEngine;

[System.Serializable]
public class SunAction : MonoBehaviour {
	
	int editorTimer;

	public virtual void Start() {
	}
	
	public virtual void Update() {
	}
	
	public virtual void ApplyTouch( Vector4 tch  ) {
		transform.GetChild(0).gameObject.SendMessage("ApplyTouch",new Vector4(1,0,0,0),SendMessageOptions.DontRequireReceiver);
	}
	
}
