using UnityEngine;

public class WebAction : MonoBehaviour {

	public Vector3 tipPos;

	// Use this for initialization
	public void Start () {
		tipPos.x = transform.position.x;
		tipPos.y = transform.position.y;
		tipPos.z = transform.position.z;
	}
	
	// Update is called once per frame
	public void LateUpdate () {

		// Outside game mode 1 the web is parked at the off-screen height each frame.
		if (GameManager.gameMode != 1) {
			//return this to an offscreen height
			Vector3 tempPos = transform.position;
			tempPos.y = GameManager.offScreenHeight;
			transform.position = tempPos;
		}

	}
}
