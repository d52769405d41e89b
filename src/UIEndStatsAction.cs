/*
 * Builds the end-of-level results. Start writes the banana, monkey and accuracy lines, adds an
 * accuracy bonus to the match score and stores the earned achievement keys. Update runs a state
 * machine on unscaled time: it waits 3 seconds, counts the score up, waits for a click, then plays
 * an iris wipe and loads the world's overworld scene.
 */
using UnityEngine;

[System.Serializable]
public class UIEndStatsAction : MonoBehaviour 
{
	private UnityEngine.UI.Text daText;
	float cocoHitFloat;
	float cocoThrownFloat;
	int tempTotalBananas;
	int state;
	string allStatsExceptScore;
	int tempScore;
	float timer;
	GameObject tempGO;
	AudioSource tallySound;
	
	void Start () 
	{
		daText = (UnityEngine.UI.Text)gameObject.GetComponent(typeof(UnityEngine.UI.Text));
		tempTotalBananas = PlayerPrefs.GetInt("AllBananasInLevel"+GameManager.levelIDString);

		allStatsExceptScore = "-   "+GameManager.bananaCount+"/"+tempTotalBananas;
		allStatsExceptScore += "\n-   "+GameManager.monkeysDefeated+"/"+GameManager.monkeysTotal;
		
		if(GameManager.coconutsThrown > 0)
		{
			cocoHitFloat = GameManager.coconutMonkeyHitCount;
		    cocoThrownFloat = GameManager.coconutsThrown;
			
			// Only the displayed percent is capped at 100. The bonus uses the raw ratio: 3 hits
			// from 4 throws gives 75% and 75*20 = 1500 points.
			float percentForCoco = (cocoHitFloat/cocoThrownFloat)*100;

			allStatsExceptScore += "\n-   "+Mathf.RoundToInt(Mathf.Min(percentForCoco,100))+"%";
			GameManager.matchScore += Mathf.RoundToInt((cocoHitFloat/cocoThrownFloat)*100)*20;
		}
		else
			allStatsExceptScore += "\n-   0%";
		
		daText.text = allStatsExceptScore + "\n-   " +"0";
		timer = 0;
		
		UnityScript.Lang.Array tempAchieve = new UnityScript.Lang.Array();
		// Every finished level earns win. Each other key is added only when its condition holds.
		tempAchieve.Push("win");
		
		if(GameManager.monkeysDefeated == GameManager.monkeysTotal)
		{tempAchieve.Push("allmonkey");}
		
		// A level with zero recorded bananas never grants allbanana.
		if(GameManager.bananaCount == tempTotalBananas && tempTotalBananas != 0)
		{
			tempAchieve.Push("allbanana");
			if(!GameManager.bananaGotTouched)
			{tempAchieve.Push("perfectbanana");}
		}
		
		if(Mathf.RoundToInt((cocoHitFloat/cocoThrownFloat)*100) >= 75)
		{tempAchieve.Push("highaccuracy");}
		
		if(!GameManager.crateUsed)
		{tempAchieve.Push("nocrate");}
		
		if(GameManager.foundLevelSecret > 0)
		{
			// The secret's number is appended to the key, for example levelsecret2.
			tempAchieve.Push("levelsecret"+GameManager.foundLevelSecret);
		}
		
		GameManager.lastPlayAchievements = tempAchieve.ToBuiltin(typeof(string)) as string[];
	}
	
	void Update () 
	{

		
		if(state == 0)
		{
			timer += 1 * Time.unscaledDeltaTime;
			if(timer > 3)
			{
				state = 1;
				tallySound = DdFn.PlayAnySoundNoTime("TallyUpScore",0.7f,1,true);
			}
		}//if state = 0
		
		// State 2 is checked before state 1. The click that skips the tally therefore sets state 2
		// without also closing the screen in that frame.
		if(state == 2)
		{
			if(Input.GetMouseButtonDown(0))
			{
				transform.parent.parent.SendMessage("GoAway");
				transform.parent.GetChild(5).gameObject.SendMessage("GoAway",SendMessageOptions.DontRequireReceiver);
				transform.parent.GetChild(6).gameObject.SendMessage("GoAway",SendMessageOptions.DontRequireReceiver);
				
				tempGO = Instantiate(Resources.Load("UIIrisWipe"),Vector3.zero,Quaternion.identity) as GameObject;
				tempGO.animation.Play("UIIrisWipe");
				// The negative start time delays the wipe by 0.75 seconds. State 3 then advances
				// it by hand.
				tempGO.animation["UIIrisWipe"].time = -0.75f;
				state = 3;
			}
		}
		
		if(state == 1)
		{
			// Counts up about 3000 points per real second, clamped so it never passes the final
			// score.
			tempScore = (int)(tempScore + 3000 * Time.unscaledDeltaTime);
			tempScore = Mathf.Clamp(tempScore,0,GameManager.matchScore);
		
			// Reaching the final score or clicking ends the tally. It saves a new high score,
			// reveals children 5 and 6 and stops the looping tally sound.
			if(tempScore == GameManager.matchScore || Input.GetMouseButtonDown(0))
			{
				tempScore  = GameManager.matchScore;
				daText.text = allStatsExceptScore + "\n-   " +tempScore;
				if(GameManager.matchScore > PlayerPrefs.GetInt("HighScore"+GameManager.levelIDString))
				{
					PlayerPrefs.SetInt("HighScore"+GameManager.levelIDString,GameManager.matchScore);
					transform.parent.GetChild(5).gameObject.SetActive(true);
				}
				transform.parent.GetChild(6).gameObject.SetActive(true);
				Destroy(tallySound.gameObject);
				DdFn.PlayAnySoundNoTime("ScoreTallyEnd",0.7f,1,false);
				state = 2;
			}
			
			daText.text = allStatsExceptScore + "\n-   " +tempScore;
		}//if state = 1
		
		if(state == 3)
		{
			tempGO.animation["UIIrisWipe"].time += 1 * Time.unscaledDeltaTime;
			if(tempGO.animation["UIIrisWipe"].normalizedTime >= 1)
			{
				// Ammo in all seven coconut slots and the current selection are cleared before
				// leaving.
				MonkPlayerControl.currentAmmo[0] = 0;
				MonkPlayerControl.currentAmmo[1] = 0;
				MonkPlayerControl.currentAmmo[2] = 0;
				MonkPlayerControl.currentAmmo[3] = 0;
				MonkPlayerControl.currentAmmo[4] = 0;
				MonkPlayerControl.currentAmmo[5] = 0;
				MonkPlayerControl.currentAmmo[6] = 0;
				MonkPlayerControl.currentCoconut = 0;
				// The overworld scene is picked by the world digits, the first two characters of
				// the level ID.
				Application.LoadLevel("Overworld"+GameManager.levelIDString.Substring(0,2));
				Time.timeScale = 1;
			}
		}
	}
}
