using UnityEngine;
using UnityEngine.UI;

public class UISetMainCamera : MonoBehaviour {

	// Use this for initialization
	public virtual void  Start () {
		var tempCanvas = gameObject.GetComponent(typeof(Canvas)) as Canvas;
		// Screen-space camera canvases need a camera reference, which a prefab cannot keep across
		// scenes, so it is set when the object starts.
		tempCanvas.worldCamera = Camera.main;
	}
	
	// Update is called once per frame
	public virtual void  Update () {
	
	}
}
