/*
 * Shows a world-map button only while GameManager.isProMode is false. It checks at Start and again
 * every 0.25 seconds of unscaled time, so the check runs even while Time.timeScale is 0.
 * RestoreDialogue opens a notice and creates a restore button linked to it. ApplyJiggle starts a
 * one-off squash animation that Update plays.
 */
using UnityEngine;

[System.Serializable]
public class LevelNodePlusAction : MonoBehaviour
{
	int scaleState;
	float scaleLerpFactor;
	float jigglePow;
	float timer;

	// Use this for initialization
	public void  Start (){
		if (GameManager.isProMode == true) {
				gameObject.SetActive(false);
		}
	}

	// Update is called once per frame
	public void  Update () {
		// Unscaled time keeps the re-check running while game time is paused.
		timer += 1*Time.unscaledDeltaTime;
		if (timer > 0.25f) {
			if (GameManager.isProMode == true) {
				gameObject.SetActive(false);
			}
			timer = 0;
		}

		if (scaleState == 1) {
			float modifiedSinFinal = DdFn.JiggleLerp(0.5f,1.5f,1, scaleLerpFactor, 2f, 0.25f*jigglePow);
			Vector3 jiggleScale = transform.localScale;
			jiggleScale.z = modifiedSinFinal;
			jiggleScale.x = 1/jiggleScale.z;
			jiggleScale.y = jiggleScale.x;
			transform.localScale = jiggleScale;
			scaleLerpFactor += 5*Time.deltaTime;
			// scaleLerpFactor goes from 1 past 10 at 5 per second, about 1.8 seconds, and then the
			// scale resets.
			if (scaleLerpFactor > 10) {
				transform.localScale = new Vector3(1,1,1);
				scaleState = 0;
			}
		}
	}

	public void RestoreDialogue () {
		// The notice is created first, so the button below can be handed a live reference to it.
		GameObject newGenericNotice = Instantiate(Resources.Load("GenericNoticeUI"), Vector3.zero, Quaternion.identity) as GameObject;
		string s = "This  is  where  you  can  restore  your  old  in-app  purchase  of  Chimpy  POP  Plus. \nPress \"Restore\" to restore old purchases. \nOtherwise, press \"Exit.\"";
		newGenericNotice.SendMessage("SetText", s, SendMessageOptions.DontRequireReceiver);

		// The restore button (ProductAction) is handed the notice object so it can close it.
		GameObject newNoticeButtonRestore = Instantiate(Resources.Load("RestoreChimpyPopPlus"), Vector3.zero, Quaternion.identity) as GameObject;
		newNoticeButtonRestore.SendMessage("GetCreator", newGenericNotice, SendMessageOptions.DontRequireReceiver);
	}

	public void  ApplyJiggle (float strength){
		// A call made during a running jiggle is ignored.
		if (scaleState != 1) {
			scaleState = 1;
			jigglePow = strength;
			scaleLerpFactor = 1;
		}
	}
}
