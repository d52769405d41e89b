/*
 * Drives one level node on the world map. Awake reads PlayerPrefs keys ending in the node's
 * four-character ID to decide whether the node is locked, unlocked, beaten or gold, and draws a
 * link toward its dependee node. When the last level played was the dependee and it met every
 * unlock condition, Awake both sets and consumes NewUnlockID in the same call, which flags
 * isUnlocking. Update then plays a timed flip-open sequence through states 0, 1 and 3 while
 * setting OverWorldManager.cinemaing. Start places objective markers for locked nodes whose
 * dependee is already unlocked, and ApplyJiggle starts a squash animation that Update runs.
 */
using UnityEngine;

[System.Serializable]
public class LevelNodeAction : MonoBehaviour
{
	private Quaternion startRot;
	private Quaternion endRot;
	private float lerpFactor;
	private Transform tempTrans;
	private int state;
	private GameObject nextNode;
	public string levelIDString;
	
	private bool isUnlocking;
	private GameObject overWorldManager;
	private OverWorldManager overWorldScript;

	[Tooltip("Is this the first level in the world?")]
	private bool isFirstLevel;
	private bool tempTurnMeGold;
	private float timer;

	private int scaleState;
	private float scaleLerpFactor;
	private float jigglePow;

	[Tooltip("Which level's success will trigger unlocking of THIS level? Should only be null if it's the first node in the world.")]
	public GameObject dependee;

	/// <summary>
	/// Each entry must appear in GameManager.lastPlayAchievements for the unlock to happen. Only
	/// the first seven strings listed here get a marker in PlaceObjectives.
	/// </summary>
	[Tooltip("What conditions of the dependee level's win will cause the current level to unlock? \nwin \nlose (used rarely) \nallmonkey \nallbanana \nperfectbanana \nhighaccuracy \nnocrate \ntargetscore \nstretchscore \nlevelsecret1 \nlevelsecret2 \nlevelsecret3")]
	public string[] unlockConditions = new string[] {"win"};

	private GameObject myLink;
	public bool isExitNode;
	public bool isEntryNode;

	private Color flashColor = Color.black;
	private int editorTimer = 151;

	private int lastCheckedLives;

	public void PlaceObjectives () {
		// The loop runs from 0 to Length+1 but skips both ends, so the markers for i = 1..Length
		// sit strictly between the nodes. With two conditions, objectiveLerp is 1/3 and 2/3.
		for (int i = 0; i < unlockConditions.Length+2; i++) {
			if (i !=0 && i != unlockConditions.Length + 1) {
				float objectiveLerp = 1f * (i / (unlockConditions.Length + 1f));
				float distMod = 2.5f;
				Vector3 diff1 = dependee.transform.position - transform.position;
				diff1.y = 0;
				// Both end points are pulled 2.5 units inward along the flattened line, so markers
				// never overlap either node.
				Vector3 newPointOnOurSide = transform.position + (diff1.normalized * distMod);
				Vector3 diff2 = transform.position - dependee.transform.position;
				diff2.y = 0;
				Vector3 newPointOnDepSide = dependee.transform.position + (diff2.normalized * distMod);
				Vector3 finalPos = Vector3.Lerp (newPointOnOurSide, newPointOnDepSide, objectiveLerp);
				GameObject newObjective = null;

				// i-1 maps the skipped start index back to condition 0. Strings other than the
				// seven handled here spawn nothing.
				if (unlockConditions[i-1] == "win") {
					newObjective = Instantiate(Resources.Load("LevelNodeObjectiveWin"),finalPos,Quaternion.identity) as GameObject;
				}
				else if (unlockConditions[i-1] == "lose") {
					newObjective = Instantiate(Resources.Load("LevelNodeObjectiveLose"),finalPos,Quaternion.identity) as GameObject;
				}
				else if (unlockConditions[i-1] == "allmonkey") {
					newObjective = Instantiate(Resources.Load("LevelNodeObjectiveAllMonkey"),finalPos,Quaternion.identity) as GameObject;
				}
				else if (unlockConditions[i-1] == "allbanana") {
					newObjective = Instantiate(Resources.Load("LevelNodeObjectiveAllBanana"),finalPos,Quaternion.identity) as GameObject;
				}
				else if (unlockConditions[i-1] == "perfectbanana") {
					newObjective = Instantiate(Resources.Load("LevelNodeObjectivePerfectBanana"),finalPos,Quaternion.identity) as GameObject;
				}
				else if (unlockConditions[i-1] == "highaccuracy") {
					newObjective = Instantiate(Resources.Load("LevelNodeObjectiveHighAccuracy"),finalPos,Quaternion.identity) as GameObject;
				}
				else if (unlockConditions[i-1] == "nocrate") {
					newObjective = Instantiate(Resources.Load("LevelNodeObjectiveNoCrate"),finalPos,Quaternion.identity) as GameObject;
				}
			}
		}
	}

	public void  Awake (){
		overWorldManager = GameObject.Find("OverWorldManager");	
		overWorldScript = (OverWorldManager)overWorldManager.GetComponent(typeof(OverWorldManager));

		startRot = transform.rotation;
		// Locked nodes stay tipped 90 degrees about x. Only unlocked nodes are turned back to
		// startRot below.
		endRot = Quaternion.Euler(new Vector3(90, 0, 0));
		transform.rotation = endRot;

		// The object name must be at least four characters long, or Substring throws.
		levelIDString = name.Substring(name.Length-4, 4);

		// A node without a dependee is treated as the first level, so it is persisted as both
		// unlocked and won.
		if (dependee == null) {
			isFirstLevel = true;
		}
		if (isFirstLevel == true) {
			PlayerPrefs.SetInt("LevelUnlocked" + levelIDString, 1);
			PlayerPrefs.SetInt("LevelWon" + levelIDString, 1);
		}

		if (dependee != null) {
			// The link starts at the node, faces the dependee and is pushed 2.5 units forward. Its
			// z scale is (distance - 5) * 0.1, so it covers the gap minus 2.5 at each end; a
			// 15-unit gap gives a z scale of 1.0.
			myLink = Instantiate(Resources.Load("OWLevelNodeLink"), transform.position, Quaternion.identity) as GameObject;
			Vector3 directionvar = dependee.transform.position - transform.position;
			myLink.transform.forward = directionvar;
			myLink.transform.position = myLink.transform.position + (myLink.transform.forward*2.5f);
			Vector3 linkScale = myLink.transform.localScale;
			linkScale.x = 0.5f;
			linkScale.y = 0.1f;
			linkScale.z = (Vector3.Distance(transform.position, dependee.transform.position)-5)*0.1f;
			myLink.transform.localScale = linkScale;

			// An unlocked link gets the alternate material and a 0.75 y scale. UpdateMat lets a
			// child component such as MatUVOffset re-read the swapped material.
			if (dependee.name != "OWLevelExit" && PlayerPrefs.GetInt("LevelUnlocked" + levelIDString) == 1) {
				myLink.transform.GetChild(0).gameObject.renderer.material = Resources.Load("LevelNodeLinkTexB") as Material;
				myLink.transform.GetChild(0).gameObject.SendMessage("UpdateMat",SendMessageOptions.DontRequireReceiver);
				linkScale = myLink.transform.localScale;
				linkScale.y = 0.75f;
				myLink.transform.localScale = linkScale;
			}
		}
		// A node fed by the exit object is always unlocked and lit. In the Overworld01 scene, its
		// link and the exit object are hidden.
		if (dependee != null && dependee.name == "OWLevelExit") {
			myLink.transform.GetChild(0).gameObject.renderer.material = Resources.Load("LevelNodeLinkTexB") as Material;
			myLink.transform.GetChild(0).gameObject.SendMessage("UpdateMat",SendMessageOptions.DontRequireReceiver);
			Vector3 exitLinkScale = myLink.transform.localScale;
			exitLinkScale.y = 0.75f;
			myLink.transform.localScale = exitLinkScale;
			isFirstLevel = true;
			PlayerPrefs.SetInt("LevelUnlocked" + levelIDString, 1);
			if (Application.loadedLevelName == "Overworld01") {
				myLink.SetActive(false);
				dependee.SetActive(false);
			}
		}

		// This runs only for a locked node whose dependee was the level just played. Each
		// achievement equal to a condition adds one, and the unlock needs the count to equal the
		// number of conditions. For example, conditions {"win","nocrate"} and achievements
		// {"win","nocrate","allmonkey"} give 2, which equals 2.
		if (dependee != null && dependee.name != "OWLevelExit" && PlayerPrefs.GetInt("LevelUnlocked" + levelIDString) == 0 && GameManager.levelIDString == dependee.name.Substring(dependee.name.Length-4, 4)) {
			int i = 0;
			for (int j = 0; j < unlockConditions.Length; j++) {
				for (int k = 0; k < GameManager.lastPlayAchievements.Length; k++) {
					if (unlockConditions[j] == GameManager.lastPlayAchievements[k]) {
						i++;
					}
				}
			}
			if (i == unlockConditions.Length) {	
				PlayerPrefs.SetInt("NewUnlockID", int.Parse(levelIDString));
			}
		}

		// PlayerPrefs.GetInt returns 0 for keys never written, so a node without saved data counts
		// as locked and unbeaten.
		if (PlayerPrefs.GetInt("LevelUnlocked" + levelIDString) == 1) {
			transform.rotation = startRot;
			if (PlayerPrefs.GetInt("LevelBeaten" + levelIDString) == 0) {
				Instantiate(Resources.Load("LevelUnbeatenStars"), transform.position, Quaternion.identity);
			}
		}

		// A fresh unlock stays flipped so that Update can animate it. The unlock and the
		// dependee's win are saved right away, so the next load treats this node as plainly
		// unlocked.
		if (PlayerPrefs.GetInt("LevelUnlocked" + levelIDString) == 0 && PlayerPrefs.GetInt("NewUnlockID") == int.Parse(levelIDString)) {
			transform.rotation = endRot;
			PlayerPrefs.SetInt("LevelUnlocked" + levelIDString, 1);
			this.isUnlocking = true;
			PlayerPrefs.SetInt("LevelWon" + dependee.name.Substring(dependee.name.Length-4, 4), 1);
		}
		Instantiate(Resources.Load("LevelNodeGlow"), new Vector3(transform.position.x, 0.05f, transform.position.z), Quaternion.Euler(90,0,0));

		CheckIfCageNeeded();


		// The node turns gold once beaten with at least as many bananas taken as the stored total.
		// If neither count was ever saved, both read 0, so beating the level is enough.
		if (PlayerPrefs.GetInt("LevelBeaten" + levelIDString) == 1 && PlayerPrefs.GetInt("BananasTaken" + levelIDString) >= PlayerPrefs.GetInt("AllBananasInLevel" + levelIDString)) {
			PlayerPrefs.SetInt("GoldLevel" + levelIDString, 1);
			tempTurnMeGold = true;
		}

		if (PlayerPrefs.GetInt("GoldLevel" + levelIDString) == 1 || tempTurnMeGold == true) {
			tempTurnMeGold = false;
			this.renderer.material = Resources.Load("GoldAtlas", typeof(Material)) as Material;
		}
	}

	public void  Start (){
		// Start runs after every node's Awake, so dependeeNode.levelIDString is already set. Nodes
		// reaching here have a dependee, because first-level and exit-fed nodes were unlocked in
		// Awake.
		if (PlayerPrefs.GetInt("LevelUnlocked" + levelIDString) == 0 && isUnlocking == false) {
			LevelNodeAction dependeeNode = (LevelNodeAction)dependee.GetComponent("LevelNodeAction");
			if (dependeeNode.levelIDString == null) {
				print ("null! " + gameObject.name);
			}
			if (PlayerPrefs.GetInt("LevelUnlocked" + dependeeNode.levelIDString) == 1) {
				PlaceObjectives();
			}
		}
	}

	public void  Update (){
		// Clearing NewUnlockID makes the unlock animation play only once, even if the scene
		// reloads.
		if (state == 0 && isUnlocking == true) {
			PlayerPrefs.SetInt("NewUnlockID", 0);
			Instantiate(Resources.Load("LevelFlipFXA"), transform.position, Quaternion.identity);
			DdFn.PlayAnySound ("WorldOpenA", 1f, 0.9f);
			state = 1;
		}
		if (state == 1) {
			OverWorldManager.cinemaing = true;
			timer += 1*Time.deltaTime;
			// From 2 to 3 seconds, the flash colour rises from black by 2 per second and reaches
			// white at about 2.5 seconds.
			if (timer>2 && timer<3) {
				renderer.material.SetColor("_FlashColor", flashColor);
				flashColor.r += 2*Time.deltaTime;
				flashColor.r = Mathf.Clamp01(flashColor.r);
				flashColor.g = flashColor.r;
				flashColor.b = flashColor.r;
			}
			if (timer > 2.5f) {
				// The check comes before the rotation step, so the frame that clamps lerpFactor to
				// 1 finishes the flip, and the next frame wraps up. That wrap-up lights the link,
				// restores the flash colour and moves to state 3.
				if (lerpFactor >= 1) {
					myLink.transform.GetChild(0).gameObject.renderer.material = Resources.Load("LevelNodeLinkTexB") as Material;
					myLink.transform.GetChild(0).gameObject.SendMessage("UpdateMat",SendMessageOptions.DontRequireReceiver);
					Vector3 linkScale = myLink.transform.localScale;
					linkScale.y = 0.75f;
					myLink.transform.localScale = linkScale;
					state = 3;
					OverWorldManager.cinemaing = false;
					renderer.material.SetColor("_FlashColor", Color.black);
					Instantiate(Resources.Load("LevelFlipFXB"), transform.position, Quaternion.identity);
					Instantiate(Resources.Load("LevelUnbeatenStars"), transform.position, Quaternion.identity);
					DdFn.PlayAnySound ("WorldOpenB", 1f, 1f);
					ApplyJiggle(0.5f);
				}
				transform.rotation = Quaternion.Euler(Mathf.Lerp(endRot.eulerAngles.x, startRot.eulerAngles.x, lerpFactor), 0,0);
				// At 2 per second the flip takes about half a second.
				lerpFactor += 2*Time.deltaTime;
				lerpFactor = Mathf.Clamp01(lerpFactor);
			}
		}
		if (state == 2) {
				// This reverses the flip, rotating toward endRot as lerpFactor falls to 0.
				transform.rotation = Quaternion.Euler(Mathf.Lerp(startRot.eulerAngles.x, endRot.eulerAngles.x, lerpFactor), 0,0);
				lerpFactor -= 2*Time.deltaTime;
				lerpFactor = Mathf.Clamp01(lerpFactor);
		}
		if (state == 3) {
			OverWorldManager.cinemaing = false;
		}
		if (scaleState == 1) {
			// The z scale follows JiggleLerp, while x and y take its reciprocal, so the node
			// squashes on one axis as it stretches on the others.
			float modifiedSinFinal = DdFn.JiggleLerp(0.5f,1.5f,1, scaleLerpFactor, 2f, 0.25f*jigglePow);
			Vector3 jiggleScale = transform.localScale;
			jiggleScale.z = modifiedSinFinal;
			jiggleScale.x = 1/jiggleScale.z;
			jiggleScale.y = jiggleScale.x;
			transform.localScale = jiggleScale;
			scaleLerpFactor += 5*Time.deltaTime;
			// scaleLerpFactor climbs from 1 to 10 at 5 per second, so the jiggle lasts about 1.8
			// seconds before the scale snaps back to 1.
			if (scaleLerpFactor > 10) {
				transform.localScale = new Vector3(1,1,1);
				scaleState = 0;
			}
		}
	}

	public void  ApplyJiggle (float strength){
		// A call made while a jiggle is running is ignored, so strength cannot be changed
		// mid-animation.
		if (scaleState != 1) {
			scaleState = 1;
			jigglePow = strength;
			scaleLerpFactor = 1;
		}
	}

	public void CheckIfCageNeeded () {
		lastCheckedLives = PlayerPrefs.GetInt("CurrentLives");
		// A cage appears only on an unlocked node that is neither beaten nor won, once lives reach
		// 0 or below.
		if (PlayerPrefs.GetInt("LevelBeaten" + levelIDString) == 0 && PlayerPrefs.GetInt("LevelWon" + levelIDString) == 0 && PlayerPrefs.GetInt("CurrentLives") <= 0 && PlayerPrefs.GetInt("LevelUnlocked" + levelIDString) == 1) {
			Instantiate(Resources.Load("CageLaserPrefab"), transform.position, Quaternion.identity);
		}
	}
}
