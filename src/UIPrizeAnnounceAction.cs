/*
 * Announces a prize and then stores, discards or applies it. SetSprite sets the icon, caption and
 * static item ID and amount. LateUpdate plays the announce clip by hand and waits for a click.
 * Items with IDs 0 to 21 go into the first free one of seven PlayerPrefs slots. If no slot is
 * free, the trash prompt appears and PressTrashey throws the prize away. Each path that finishes
 * reaches state 7, which rewinds the clip and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPrizeAnnounceAction : MonoBehaviour {
	/// <summary>
	/// These are static, so the last announced ID and amount are shared by every instance; the
	/// click handler copies them into a slot.
	/// </summary>
	public static int thisItemID;
    public static int thisItemAmount;
    public static bool isSpinnerPrize;

    int prizeType;
	public Image prizeImage;
	public Text  prizeText;
	
	//Trashery group
	public Image trashTopImage;
	public Image trashBotImage;
	public Image trashButtonImage;
	public RectTransform tossPrizeRect;
	public Text tossPrizeText;
	
	
	//Prize prize prize
	public int state;
	
	
	/// <summary>
	/// This stays true unless SetSprite gets an ID from 0 to 21; while it is true, the prize is not
	/// put in a slot.
	/// </summary>
	public bool itemInstantEffect = true;
	// Use this for initialization
	public virtual void  Start () {
	
		animation.Play("UIPrizeAnnounce");
		// Near-zero speed freezes normal playback, so the clip moves only through the unscaled
		// time changes that LateUpdate makes.
		animation["UIPrizeAnnounce"].speed = 0.001f;
		
		trashTopImage.enabled = false;
		trashBotImage.enabled = false;
		trashButtonImage.enabled = false;
		tossPrizeText.enabled = false;
		
			DdFn.PlayAnySound("SpinnerStop",0.7f,1.0f);

            OverWorldManager.RemoveCages();





	}
	
	// Update is called once per frame
	public virtual void  LateUpdate () {
	
		
		
		
		if(state == 0){
			animation["UIPrizeAnnounce"].time += 1*Time.unscaledDeltaTime;
			
			if(animation["UIPrizeAnnounce"].normalizedTime>=1){
				state = 1;
			}
		}
		
		if(state == 1){
			if(Input.GetMouseButtonDown(0) == true){
				
				
				if(itemInstantEffect == false){
					bool foundEmptySlot = false;
					// A slot is free when its ItemID is -1. For example, with slots 0 and 1 full,
					// the prize is written to ItemID2 and ItemAmount2.
					for(int i = 0; i < 7; i++){
						if(PlayerPrefs.GetInt("ItemID" + i) == -1){
							foundEmptySlot = true;
							PlayerPrefs.SetInt("ItemID" + i,thisItemID);
							PlayerPrefs.SetInt("ItemAmount" + i,thisItemAmount);
							break;
						}
					}
					
					if(foundEmptySlot == true){
						animation.Play("UIPrizeAnnounce");
						animation["UIPrizeAnnounce"].speed = 0.001f;
						// Jumping to 0.99 lets state 7 run the clip backwards from its end to
						// close the panel.
						animation["UIPrizeAnnounce"].normalizedTime = 0.99f;
						if(isSpinnerPrize == false){UIItemListAction.ForceExit();}
						state = 7;
						PauseItemAction.noTouchie = true;
						PauseItemAction.trashMode = false;
						UIItemListAction.ForceUpdateSprites();
					}
					
					
					if(foundEmptySlot == false){
						print ("found empty space??");
						state = 2;
						PauseItemAction.noTouchie = false;
						PauseItemAction.trashMode = true;
		
						DdFn.PlayAnySound("TrashAppear",0.7f,1.0f);
						
						animation.Play("UIPrizeTrash");
						animation["UIPrizeTrash"].speed = 0.001f;
						animation["UIPrizeTrash"].normalizedTime = 0f;
						
						
						trashTopImage.enabled = true;
						trashBotImage.enabled = true;
						trashButtonImage.enabled = true;
						tossPrizeText.enabled = true;
						
						
					}
				}
				
				
				
				if(itemInstantEffect == true){
						animation.Play("UIPrizeAnnounce");
						animation["UIPrizeAnnounce"].speed = 0.001f;
						animation["UIPrizeAnnounce"].normalizedTime = 0.99f;
						PauseItemAction.noTouchie = true;
						PauseItemAction.trashMode = false;
						if(isSpinnerPrize == false){UIItemListAction.ForceExit();}
						state = 7;
				}
				
				
			}
			
			
		}
		
		
		
		if(state == 2){
			animation["UIPrizeTrash"].time += 1*Time.unscaledDeltaTime;
			
			if(animation["UIPrizeTrash"].normalizedTime>=0.99f){
				prizeText.text = "";
				
				// State 3 has no branch here; it waits until PressTrashey moves to state 4.
				state = 3;
			}
		}
		
		
		
		if(state == 4){
			PauseItemAction.noTouchie = true;
				PauseItemAction.trashMode = false;
			
			animation["UIPrizeTrashOut"].time += 1*Time.unscaledDeltaTime;
			
			if(animation["UIPrizeTrashOut"].normalizedTime>=0.99f){
				
				trashTopImage.enabled = false;
				trashBotImage.enabled = false;
				trashButtonImage.enabled = false;
				
				
				prizeImage.enabled = false;
				
				animation.Play("UIPrizeAnnounce");
				animation["UIPrizeAnnounce"].speed = 0.001f;
				animation["UIPrizeAnnounce"].normalizedTime = 0.99f;
				
				if(isSpinnerPrize == false){UIItemListAction.ForceExit();}
				state = 7;
				
			}
		}
		
		
		if(state == 7){
			// Subtracting time plays the announce clip in reverse; the panel closes when
			// normalizedTime reaches 0.
			animation["UIPrizeAnnounce"].time -= 1f*Time.unscaledDeltaTime;
			
			if(animation["UIPrizeAnnounce"].normalizedTime<=0){
				
				PauseItemAction.noTouchie = false;
				// In scenes whose names start with "Over", item touches stay blocked; elsewhere
				// they are re-enabled. Substring(0,4) needs a scene name of at least four
				// characters.
				if(Application.loadedLevelName.Substring(0,4)=="Over"){
					PauseItemAction.noTouchie = true;
				}
				
				print ("no touch items: " + PauseItemAction.noTouchie);
				
				PauseItemAction.trashMode = false;
				
				// Prize 27 clears the stored ad prize and runs an ad through the object tagged
				// UAManager.
				if(prizeType == 27){
					PlayerPrefs.SetInt("AdPrizeID",-1);
					PlayerPrefs.SetInt("AdPrizeAmount",0);
					UAManager uAdManager = GameObject.FindGameObjectWithTag("UAManager").GetComponent(typeof(UAManager)) as UAManager;
					uAdManager.DDRunAd();
					
					
				}
				
				
				Destroy(this.gameObject);
				
			}
		}
		
	}
	
	
	
	public virtual void PressTrashey(){
		// Presses count only while the trash prompt waits in state 3.
		if(state == 3){
			DdFn.PlayAnySound("UIButtonPress",0.7f,1.0f);
			DdFn.PlayAnySound("TrashToss",0.7f,1.0f);
			
			animation.Play("UIPrizeTrashOut");
			animation["UIPrizeTrashOut"].speed = 0.001f;
			animation["UIPrizeTrashOut"].normalizedTime = 0f;
			UIItemListAction.LockItems();
			state = 4;
			
		}
	}
	
	
	
	public virtual void SetSprite(int myInt, int amountInt){
		// IDs below 20 load a CoconutIcon sprite and the rest an ItemIcon sprite; for example, 5
		// loads CoconutIcon5 and 22 loads ItemIcon22.
		if(myInt<20){
		prizeImage.sprite = Resources.Load("CoconutIcon" + myInt, typeof(Sprite)) as Sprite;
		}
		if(myInt >= 20 ){
			prizeImage.sprite = Resources.Load("ItemIcon" + myInt, typeof(Sprite)) as Sprite;
		}
		
		if(myInt >= 0 && myInt <= 21){
			itemInstantEffect = false;
		}
		
		
		// IDs without a case, such as 0 or 7 to 19, leave the caption unchanged.
		switch (myInt){
		case 1:
		prizeText.text = "Coco-Rapid!   (x" + amountInt + ")";
		break;
		
		case 2:
		prizeText.text = "Coco-Rock!   (x" + amountInt + ")";
		break;
		
		case 3:
		prizeText.text = "Coco-Split!   (x" + amountInt + ")";
		break;
		
		case 4:
		prizeText.text = "Coco-Smart!   (x" + amountInt + ")";
		break;
		
		case 5:
		prizeText.text = "Coco-Boom!   (x" + amountInt + ")";
		break;
		
		case 6:
		prizeText.text = "Coco-Nuke!   (x" + amountInt + ")";
		break;
		
		case 20:
		prizeText.text = "Time Warp!";
		break;
	
		case 21:
		prizeText.text = "Boots!   (x5)";
		break;
		
		case 22:
		prizeText.text = "Extra Life!";
		break;
			
		case 23:
		prizeText.text = "Extra Life!   (x3)";
		break;
		
		
		case 24:
		prizeText.text = "Infinite Lives!   (For 1 hour)";
		break;
		
		
		case 25:
		prizeText.text = "Extra Spin!";
		break;
		
		
		case 26:
		prizeText.text = "Extra Spin!   (x3)";
		break;
		
		case 27:
		prizeText.text = "You  win...  a  word  from  our  sponsors!";
		break;
		
        case 28:
        prizeText.text = "Extra Banana!";
        break;

		default:
		break;
		}
		
		
		thisItemID = myInt;
		thisItemAmount = amountInt;
		
		
		prizeType = myInt;
		
		
		
		
	}
}
