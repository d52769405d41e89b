/*
 * Hides this object at start when the game is not timed.
 */
using UnityEngine;

[System.Serializable]
public class UITimerAction : MonoBehaviour {


	
	public void Start () {
		if  ( !GameManager.isTimed) gameObject.SetActive(false);
	}
	
	public  void LateUpdate () {

	}
}
