/*
 * Runs the prize spinner panel. While GameManager.spinnerSpinning is set, Update cycles random
 * icons for 2.75 unscaled seconds, then calls DeterminePrize, shows the prize icon and spawns an
 * announcement. Exit runs in order: PressedExit plays the exit-press animation and sets state 2,
 * then Update plays the intro reversed (state 3). Once that finishes, it unlocks items, sends
 * ComeBack to the object given through GetOriginator and destroys the parent.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UISpinnerAction : MonoBehaviour {

	public Image prizeImage;
	public Image prizeWhooshImage;
	public GameObject spinnerDotGO;
	private GameObject myOriginator;
	/// <summary>
	/// Toggles between 0 and 1 each spinning frame, so the whoosh is mirrored on every other frame.
	/// </summary>
	private int blump= 0;
	private float spinTimer = 0;
	private int state = 0;
	public int daCounter= 0;
	/// <summary>
	/// Written by DeterminePrize and passed on to the announcement; -1 when the prize carries no
	/// amount.
	/// </summary>
	public int tempAmount;
	public int randomRoll = 0;
	public int subRandomRoll = 0;
	public int subSubRandomRoll = 0;
	private GameObject[] tempGOList ;
	
	public void Start () {
		prizeImage.sprite = (Sprite) Resources.Load("BlankIcon", typeof(Sprite));
		animation.Play("UIBigSpinnerIn");
		DdFn.PlayAnySound("SpinnerIntro", 0.7f, 1.0f);
		state = 0;
		UIItemListAction.ForceEnter();
		// Items stay locked until the reversed exit animation finishes in state 3.
		UIItemListAction.LockItems();
		Debug.Log ("spinner prize true");
	}
	
	public  void Update () {


		if (GameManager.spinnerSpinning ==true) {
			prizeWhooshImage.enabled = true;
			// Random.Range with ints excludes the upper bound, so this cycles icons 0 to 6.
			prizeImage.sprite = (Sprite) Resources.Load("CoconutIcon"+Random.Range(0,7), typeof(Sprite));
			var tempScale = prizeWhooshImage.rectTransform.localScale;
			tempScale.x = 1f;
			prizeWhooshImage.rectTransform.localScale = tempScale;
			var tempRot = prizeWhooshImage.rectTransform.rotation;
			tempRot.z = 0f;
			prizeWhooshImage.rectTransform.rotation = tempRot;
			if ( blump== 1) {
				tempScale = prizeWhooshImage.rectTransform.localScale;
				tempScale.x = -1f;
				prizeWhooshImage.rectTransform.localScale = tempScale;
					if (Random.Range(0,2) == 0) {
					tempRot = prizeWhooshImage.rectTransform.rotation;
					tempRot.z = 180f;
					prizeWhooshImage.rectTransform.rotation = tempRot;
					}
				blump=0;
			}
			else blump+=1;
			// Unscaled time keeps the spin running even when Time.timeScale is 0.
			spinTimer += 1f * Time.unscaledDeltaTime;
			if (spinTimer > 2.75f) {
				GameManager.spinnerSpinning= false;
				spinTimer = 0;

				// Must run before SetSprite below, because it sets tempAmount as a side effect.
				int prize= DeterminePrize();
				
				// Prize ids below 20 are coconut icons; 20 and above are item icons.
				if (prize < 20) prizeImage.sprite = (Sprite) Resources.Load("CoconutIcon"+prize, typeof(Sprite));
				if (prize >= 20) prizeImage.sprite = (Sprite) Resources.Load("ItemIcon"+(prize), typeof(Sprite));
				DdFn.FadeSoundIn(GameManager.currentMusic,0.1f , 1f, GameManager.musicVolume);
				
				
				GameObject prizeAnnouncement = Instantiate( Resources.Load("UIPrizeAnnounce"), Vector3.zero, Quaternion.identity) as GameObject;
				
				UIPrizeAnnounceAction.isSpinnerPrize = true;
				((UIPrizeAnnounceAction) prizeAnnouncement.GetComponent(typeof(UIPrizeAnnounceAction))).SetSprite(prize, tempAmount); 

				PauseItemAction.noTouchie =true;
				spinnerDotGO.SendMessage("UpdateSpinText",  SendMessageOptions.DontRequireReceiver);
			}
		}
		
		if (!GameManager.spinnerSpinning) prizeWhooshImage.enabled = false;
		
		
		// After the exit-press animation ends, the intro is replayed backwards from 0.99 so the
		// panel slides out.
		if(state == 2 && animation.isPlaying == false) { //exiting
			animation.Play("UIBigSpinnerIn");
			animation["UIBigSpinnerIn"].normalizedTime = 0.99f;
			animation["UIBigSpinnerIn"].speed = -1;
			state = 3;
		}
		
		if(state == 3 && animation.isPlaying == false) { //exiting
			UIItemListAction.UnlockItems();
				myOriginator.SendMessage("ComeBack", SendMessageOptions.DontRequireReceiver);
				// myOriginator must have been set by GetOriginator before this point.
				Destroy(transform.parent.gameObject);
		}
	}
	
	/// <summary>
	/// Chooses a prize id and applies life and spin rewards directly through GameManager; coin-type
	/// amounts are only returned through tempAmount. The top roll splits 75/20/5 into the common,
	/// mid and rare tiers.
	/// </summary>
	public virtual int DeterminePrize () {
		int prize =  5;
		tempAmount = -1;
		// Drawn before the lives check, so it is consumed even when the table is skipped.
		randomRoll =Random. Range(0,100);
		
		bool rollPrizeTable = true;
		
		// A player with no lives gets the table skipped 60% of the time: 70% of those give prize
		// 22 with 1 life, the rest prize 23 with 3 lives.
		if (PlayerPrefs.GetInt("CurrentLives") <= 0 && Random.Range(0,100) < 60) {
			if (Random.Range(0,100) < 70) {
				prize = 22;
				GameManager.AddLives(1);
			}
			else {
				prize = 23;
				GameManager.AddLives(3);
			}
			rollPrizeTable = false;
		}
		if (rollPrizeTable ==true) {
			if (randomRoll < 75) {
				subRandomRoll = Random.Range(0,100);
				if (subRandomRoll < 70) {
					subSubRandomRoll= Random.Range(0,100);
					if (subSubRandomRoll < 90) {
						// Picks a choice from 1 to 5; e.g. choice 1 with the 1-in-4 double gives
						// prize 1 and tempAmount 60.
						int choice = Random.Range(1,6);
						
						int multi = 1;
						if (Random.Range(0,4) == 0) multi = 2; //chance of2x
						
						switch (choice) {
							
						case 1: 
							tempAmount = 30*multi;
							break;
						case 2: 
							tempAmount = 5*multi;
							break;
						case 3: 
							tempAmount = 10*multi;
							break;
						case 4: 
							tempAmount = 8*multi;
							break;
						case 5: 
							tempAmount = 5*multi;
							break;
						}
						prize = choice;

					}
					if (subSubRandomRoll >= 90) {
						prize = 6;
						tempAmount = 1;
					}
				}
				// Prize 20 sets no amount, so tempAmount stays -1.
				if (subRandomRoll >= 70 && subRandomRoll < 80) prize = 20;
				if (subRandomRoll >= 80) {
					prize = 21;
					tempAmount = 5;
				}
			}
			if (randomRoll >= 75 && randomRoll < 95) {
				subRandomRoll = Random.Range(0,100);
				if (subRandomRoll < 33) {
					prize = 25;
					GameManager.AddSpins(1);
				}
				if (subRandomRoll >= 33 && subRandomRoll < 66) {
					// Pro mode swaps the life reward for prize 5 with an amount of 15.
					if (!GameManager.isProMode){
						prize = 22;
						GameManager.AddLives(1);
					}
					if (GameManager.isProMode) {
						prize = 5;
						tempAmount =15;
					}
				}
				if (subRandomRoll >= 66) {
					if (!GameManager.isProMode)prize = 27;
					if (GameManager.isProMode) prize = 20;
				}
			}
			if (randomRoll >= 95) {
				// Yields 1 to 3, each with equal chance.
				subRandomRoll = Random.Range(1,4);
				if (subRandomRoll == 1) {//3spins
					prize = 26;
					GameManager.AddSpins(3);
				}
				if (subRandomRoll == 2) {//infinite lives
					if (!GameManager.isProMode){
						prize = 23;
						GameManager.AddLives(3);
					}
					if (GameManager.isProMode) {
						prize = 26;
						GameManager.AddSpins(3);
					}
					
				}
				if (subRandomRoll == 3) {//HYPER INFINITE LIVES
					if (!GameManager.isProMode) {
						prize = 24;
						GameManager.AddLives(1);
						InfiniteLivesManager.SetHILFromNow(60f);
					}
					if (GameManager.isProMode) {
						prize = 6;
						tempAmount = 2;
					}
				}
			}
		}
		
		
		return prize;
	}
	
	/// <summary>
	/// Receives the object that opened this spinner; PressedExit's chain later sends it ComeBack.
	/// </summary>
	public virtual void GetOriginator(GameObject GO) {
		myOriginator = GO;
	}
	
	public virtual void PressedExit() {
			// Ignored while an animation plays or a spin is running, so exit cannot interrupt
			// either.
			if (animation.isPlaying == false && GameManager.spinnerSpinning == false) {
				
				UIItemListAction.ForceExit();
				UIPrizeAnnounceAction.isSpinnerPrize = false;
				Debug.Log ("spinner prize false");

				DdFn.PlayAnySound("SpinnerOutro", 0.7f, 1.0f);
				DdFn.PlayAnySound("UIButtonPress", 0.7f, 1.0f);
			animation.Play("UISpinExitPress");
			spinnerDotGO.SendMessage("FreezeSelf",  SendMessageOptions.DontRequireReceiver);
			state = 2;
			}
		// Runs on every press, even when the guard above rejects the exit.
		OverWorldManager.RemoveCages();
	}
}
