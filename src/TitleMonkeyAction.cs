/*
 * Drives a title-screen character that starts 5 units below its resting height and is moved by an
 * integer state. External code sets state 3 through SetState to raise it, and a punch through
 * ApplyDamage sets state 1. Update turns state 1 into the hit animation and then holds state 2,
 * which bobs the character on a sine wave tied to that animation's progress.
 */
using UnityEngine;

[System.Serializable]
public class TitleMonkeyAction : MonoBehaviour {

	private int state = 0;
	/// <summary>
	/// Resting y captured in Start before the 5-unit drop; every state computes its height from
	/// this.
	/// </summary>
	private float initialHeight;
	/// <summary>
	/// Grows by 3 per second in state 3, so the linear rise takes about a third of a second; at 60
	/// fps one frame gives 0.05, placing y at initialHeight-4.75.
	/// </summary>
	private float lerpFactor =0;
	private CapsuleCollider myCollider;

	
	public void Start () {
		GetComponent<Animation>()["Dance"].speed = 0.8f;
		GetComponent<Animation>()["Dance"].normalizedTime = 0.94f;
		initialHeight = transform.position.y;
		Vector3 tempPos =  transform.position;
		tempPos.y = transform.position.y-5;
		transform.position = tempPos ;
		myCollider = (CapsuleCollider) GetComponent(typeof(CapsuleCollider));
	}
	
	public  void Update () {

		// Runs once: state becomes 2 here, so the state 2 block below also runs in this same
		// frame.
		if (state == 1) {//triggered to be hit
			GetComponent<Animation>().CrossFade("Hit", 0.1f);
			GetComponent<Animation>()["Hit"].speed = 0.75f;
			DdFn.PlayAnySound("LevelEnterDialogueYesOut", 0.9f, 1.2f);
			state =2;
		}

		if (state == 2) {
			Vector3 tempPos =  transform.position;
			// One full sine cycle per play of the hit animation: at normalizedTime 0.25 y is
			// initialHeight+2, at 0.5 it is back to rest, and at 0.75 it is initialHeight-2.
			tempPos.y = Mathf.Sin(GetComponent<Animation>()["Hit"].normalizedTime*Mathf.PI*2)*2+initialHeight;
			transform.position = tempPos ;
		}
		
		if (state == 3) {//rise fron below
			lerpFactor += 3*Time.deltaTime;
			if (lerpFactor < 1) {
				var tempPos =transform.position;
				tempPos.y = Mathf.Lerp(initialHeight-5, initialHeight, lerpFactor);
				transform.position = tempPos ;
			}
			// Once the rise completes, height is handed to JiggleLerp around the resting height
			// using the still-growing lerpFactor.
			if (lerpFactor >= 1) {
				var tempPos =transform.position;
				tempPos.y = DdFn.JiggleLerp(initialHeight+1,initialHeight-1, initialHeight, lerpFactor, 2, 0.50f);
				transform.position = tempPos ;
			}
		}
	}
	
	public virtual void SetState(int inty) {
		state = inty;
	}
	
	public virtual void ApplyDamage(Vector4 damage) {//punch reaction
		// Sets the title screen's shared state as well as this character's own, so both react to
		// the same punch.
		TitleScreenAction.state = 9;
		state = 1;
		
		if (PlayerPrefs.GetInt("VibrationLevel") >= 1) Handheld.Vibrate();
		// Without this, further punches could hit the collider again and restart the reaction.
		myCollider.enabled = false; //turn off colliders
		DdFn.PlayAnySound("AngryMonkeyI", 2f, 1.0f); //sound
		if (TitleScreenAction.chimpyIntroAudioSrcA != null) DdFn.FadeSound(TitleScreenAction.chimpyIntroAudioSrcA, 1, 1); //quieten
		if (TitleScreenAction.chimpyIntroAudioSrcB != null) DdFn.FadeSound(TitleScreenAction.chimpyIntroAudioSrcB, 1, 0); //quieten

	}
}
