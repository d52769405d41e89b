/*
 * Holds a Text reference; Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UIVersionNumber : MonoBehaviour {

	public Text myTxt;



	public void Start () {
	}
	
	public  void Update () {
	}
}
