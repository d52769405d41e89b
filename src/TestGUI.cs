/*
 * Shows a debug label of unscaled frame time, resampled about every hundred OnGUI calls, plus the
 * monkey count.
 */
using UnityEngine;

[System.Serializable]
public class TestGUI : MonoBehaviour {
	
	public float timer;
	public float fps;

	public virtual void OnGUI(){
		timer += 0.002f;
		if(timer > 0.2f){
			fps = Time.unscaledDeltaTime;
			timer = 0;
		}
		GUI.Label(new Rect(0,20,100,100),"FPS: "+fps);
		GUI.Label(new Rect(0,40,200,100),"MonkeysOnScreen: "+GameManager.monkeyCount);
	}
}
