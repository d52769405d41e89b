/*
 * Drives the overworld spinner button: PressMe opens the spinner prefab at most once and passes
 * this object to its first child through GetOriginator. When the spinner closes, it calls
 * ComeBack, which replays the jiggle and refreshes the spin count.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UISpinnerOW : MonoBehaviour {

	private int state = 0;
	private GameObject tempGO;
	public Text spinCountText;
	
	public void Start () {
		UpdateSpinText();
	}
	
	public  void Update () {
	}
	
	
	public  void PressMe () {
		if (animation.isPlaying == false) {
			DdFn.PlayAnySound("UIButtonPress", 0.7f, 1.0f);
			animation.Play("UISpinnerJiggle");
			// A destroyed spinner compares equal to null in Unity, so pressing again after it
			// closes opens a new one.
			if (tempGO == null) {
				tempGO = Instantiate(Resources.Load("UISpinner"), Vector3.zero, Quaternion.identity) as GameObject;
				tempGO.transform.GetChild(0).SendMessage("GetOriginator", gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public virtual void ComeBack () {
		animation.Play("UISpinnerJiggleIn");
		UpdateSpinText();
	}
	
	
	public virtual void UpdateSpinText () {
		int spins = PlayerPrefs.GetInt("CurrentSpins");
		if (spins <= 0) spinCountText.color = new Color(0.96f, 0.019f, 0.019f, 1f); //red
		if (spins > 0) spinCountText.color = new Color(0.98f, 0.831f, 0.305f, 1f); //yellow
		spinCountText.text =  "x"+spins ;
	}
}
