using UnityEngine;

public class UIPauseDarkAction : MonoBehaviour {

	public GameObject childGO;
	// Use this for initialization
	public virtual void  Start () {
	
	}
	
	// Update is called once per frame
	public virtual void  Update () {
		if(!animation.isPlaying){
			animation.Play("UIPauseDark");
			// A near-zero speed keeps the clip from advancing by itself; its position is copied
			// from the child's clip each frame.
			animation["UIPauseDark"].speed = 0.001f;
		}
		
		animation["UIPauseDark"].normalizedTime = childGO.animation["UIPauseBGIn"].normalizedTime;
		
	}
}
