/*
 * Shows the current life count from PlayerPrefs. The Text reference is static, so any code can
 * call UpdateLifeCount, which sets needToUpdate so that the next Update plays the animation.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LifeCountAction : MonoBehaviour
{
	public static Text myText;
	public static bool needToUpdate;
	float timer;

	// Use this for initialization
	public void  Start (){
		myText = GetComponent(typeof(Text)) as Text;
		UpdateLifeCount();
		if (GameManager.isProMode == true) {
			gameObject.SetActive(false);
		}
	}

	// Update is called once per frame
	public void  Update () {
		if (needToUpdate == true) {
			GetComponent<Animation>().Play();
			needToUpdate = false;
		}
}

	public static void  UpdateLifeCount () {
		// Before Start assigns myText, the call does nothing.
		if (myText != null) {
			myText.text = "x" + PlayerPrefs.GetInt("CurrentLives");
			myText.color = new Color(0.784f,0.862f,0.98f,1f);
			// Zero or negative lives turn the text red.
			if (PlayerPrefs.GetInt("CurrentLives") <= 0) {
				myText.color = new Color(0.96f,0.019f,0.019f,1f);
			}
			LifeCountAction.needToUpdate = true;
		}
	}
}
