/*
 * Flies the overworld helicopter. On start it places the chopper over the saved level or exit node
 * and settles the last play's win and lose results. Each frame after that, mouse drags move the
 * chopper and short taps pick ground, level nodes or exit nodes. A tapped level node opens the
 * level-enter UI or shows a locked notice. A tapped exit node is checked against the world unlock
 * flags. An integer state drives Update: flying (1), crash start (2), crash end (3), recovery (4)
 * and fly-off with an iris wipe (5), which saves progress and loads the next overworld scene.
 * While the shared OverWorldManager.cinemaing flag is set, input is ignored.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

[Serializable]
public class OWPlayerAction : MonoBehaviour
{
	/// <summary>
	/// Chopper state: 1 flying, 2 start crash clip, 3 wait for crash to reach 3.5 s, 4 wait for
	/// clip to end, 5 leaving the world.
	/// </summary>
	private int state;
	/// <summary>
	/// Point the chopper eases toward; when set from taps or drags its y is forced to
	/// chopperHeight.
	/// </summary>
	public Vector3 targetPos;
	/// <summary>
	/// SmoothDamp velocity, carried between frames by ref so easing stays continuous.
	/// </summary>
	public Vector3 vel;
	/// <summary>
	/// SmoothDamp smooth time: 0.5 while dragging, 0.6 after a ground tap, 0.2 when heading to a
	/// node, so smaller values arrive faster.
	/// </summary>
	private float moveSpeed = 0.6f;
	private GameObject overWorldManager;
	private OverWorldManager overWorldScript;
	private GameObject levelEnterUI ;
	private GameObject levelWorldText;
	private GameObject highScoreText;
	private GameObject imageYellowSine;
	/// <summary>
	/// Last spawned LevelNoFX; new blocked feedback spawns only while this compares equal to null,
	/// as Unity reports once the object is destroyed.
	/// </summary>
	private GameObject noNoNoGO;
	public Animation myAnimation;
	// For calculating angles!
	private Transform secondTrans;
	private object secondRot;
	private bool isExiting;
	/// <summary>
	/// Clamp box for targets as (minX, maxX, minZ, maxZ).
	/// </summary>
	public Vector4 worldBounds = new Vector4 (-50, 50, -50, 50); 
	/// <summary>
	/// Holds the instantiated tap marker, not the prefab asset; it is only moved while inactive.
	/// </summary>
	private GameObject projectorPrefab;
	
	/// <summary>
	/// Unscaled seconds since Start; taps are ignored for the first 2 seconds.
	/// </summary>
	private float waitTimer;
	
	private float chopperHeight = 7;
	
	public bool waitedAFrame;
	public bool myMouseDown;
	
	//transition out level vars
	private float accel;
	private bool madeIris;
	private GameObject irisGO;
	private Animation irisAnim;
	/// <summary>
	/// True flies right (+x) to the next world, false flies left (-x) to the previous world.
	/// </summary>
	private bool wasExitNode;
	private bool wasEndOfGame;
	private bool isBlocked;
	
	public virtual void Start (){
		waitTimer = 0;
		// Created once and reused for every tap.
		projectorPrefab = (GameObject)Instantiate(Resources.Load("TapProjectorBPrefab"),Vector3.zero,Quaternion.identity);
		secondTrans = new GameObject().transform;
		myAnimation = transform.GetChild(0).GetComponent<Animation>();
		myAnimation["ChopperFly"].speed = 4;
		state = 1;
		//*******grab the level
		string level = "OWLevelNode0";
		if(PlayerPrefs.GetInt("CurrentLevel")>999)
			level ="OWLevelNode";
		level += PlayerPrefs.GetInt("CurrentLevel");
		//if PlayerPrefs.GetNode is zero, then it's hidden exit node! This is the last
		if(PlayerPrefs.GetInt("CurrentLevel")==0)
			level="OWLevelNode0101";
		// CurrentLevel 0 was remapped to "OWLevelNode0101" just above instead of "OWLevelNode00".
		GameObject go = GameObject.Find(level);
		// -1 is written when leaving back to a previous world, so the chopper starts at that
		// world's exit node; if several match, the last one wins.
		if(PlayerPrefs.GetInt("CurrentLevel")==-1){
			GameObject[] exitGos = GameObject.FindGameObjectsWithTag("LevelExit");
			for(int i=0;i <exitGos.Length ;i++){
				if(exitGos[i].GetComponent<EnterExitNodeAction>().isExit)
					go = exitGos[i];
			}
		}
		// -2 is written when moving on to the next world, so the chopper starts at the non-exit
		// (entry) node.
		if(PlayerPrefs.GetInt("CurrentLevel")==-2){
			GameObject[] exitGos = GameObject.FindGameObjectsWithTag("LevelExit");
			for(int i=0;i <exitGos.Length ;i++){
				if(!exitGos[i].GetComponent<EnterExitNodeAction>().isExit )
					go = exitGos[i];
			}
		}
		// Takes the node's x and z but flies at chopperHeight.
		if(go!=null){
			transform.position = go.transform.position;
			Vector3 startPos = transform.position;
			startPos.y = chopperHeight;
			transform.position = startPos;
		}
		if(go==null)
			Debug.Log	("no valid game object helicopter to star over!! Level I'm looking for is: "+level);
		
		// Target equals the start point, so the chopper stays still until input arrives.
		targetPos = transform.position;
		//******
		//make sure the ui works, dummy
		overWorldManager = GameObject.Find("OverWorldManager");
		overWorldScript = overWorldManager.GetComponent<OverWorldManager>();
		levelEnterUI  = GameObject.Find("ButtonParent");
		levelWorldText = GameObject.Find("LevelWorldText");
		highScoreText= GameObject.Find("LevelHighScoreText");
		imageYellowSine = GameObject.Find("ImageYellowSine");
		if(levelEnterUI==null || levelWorldText==null)
			if(highScoreText==null)
				Debug.Log("HEY YOU NEED A LEVEL ENTER UI OBJECT!!!");
		// Each "lose" entry adds one play and starts a crash if the level is unbeaten; each "win"
		// entry adds a spin; index 0 adds one more play. Example: ["lose"] adds two plays, ["win"]
		// adds one play and one spin, and an empty array changes nothing.
		for(int i=0;i <GameManager.lastPlayAchievements.Length;i++){
			if(GameManager.lastPlayAchievements[i] == "lose"){
				//WE CRASHED IN THE LAST LEVEL! BAD MONKEY
				//set to chopper animation
				if(PlayerPrefs.GetInt("LevelBeaten"+GameManager.levelIDString) == 0)
				{
					// Update plays the crash from state 2; cinemaing blocks input until the crash
					// finishes in state 3.
					state = 2;
					OverWorldManager.cinemaing = true;
					print(	"ENTER CINEMAING FOR CHOPPER CRASH YO! Also adding cages where applicable");
				}
				
				//increase level plays by 1 - LOSER!!!!!
				int plays = PlayerPrefs.GetInt("LevelPlays");
				plays+=1;
				PlayerPrefs.SetInt("LevelPlays",plays);
				print(	"level plays +1 by losing");
			}
			if(GameManager.lastPlayAchievements[i] == "win")
			{
				//YAY WE WON THE LAST LEVEL! YAY DOING SOMETHING
				//increase level plays by 0 - WINNER!!!!
				//+1 to spins
				GameManager.AddSpins(1);
				//update the spinbutton!
				GameObject.Find("SpinnerButton").SendMessage("UpdateSpinText",SendMessageOptions.DontRequireReceiver);
				print("level plays +0 by winning");
			}
			if(i==0){
				int plays = PlayerPrefs.GetInt("LevelPlays");
				plays+=1;
				PlayerPrefs.SetInt("LevelPlays",plays);
				print(	"level plays +1 by nothing");
			}
			print(	"level plays are now "+PlayerPrefs.GetInt("LevelPlays"));
		}
	}
	//******	
	public virtual Vector3 CastToGround(){
		// Returns the clamped hit on layer 20 under the mouse, or Vector3.zero when the pointer is
		// over UI or nothing is hit.
		Vector3 clickPoint = Vector3.zero;
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit point ;
		// Only layer 20 is hit.
		int mask = 1<<20; 

		Vector3 setPoint;
		PointerEventData eventData = new PointerEventData(EventSystem.current);   
		eventData.position =Input.mousePosition;
		List<RaycastResult> guiRaycastResultsList = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventData, guiRaycastResultsList);
		// The UI raycast runs first so a pointer over a UI element yields no ground point.
		if (guiRaycastResultsList.Count == 0 && Physics.Raycast(ray, out point, 3000, mask)){
			setPoint = point.point;
			setPoint.x = Mathf.Clamp(setPoint.x,worldBounds.x,worldBounds.y);
			setPoint.z = Mathf.Clamp(setPoint.z,worldBounds.z,worldBounds.w);
			clickPoint = setPoint;
		}
		return clickPoint;
	}
	//*******
	private bool tapped;
	private Vector3 tapStartPos;
	private Vector3 tapEndPos;
	private Vector3  worldTapStartPos;
	private Vector3  lastWorldTapPos;
	private Vector3  worldTapEndPos;
	private float tapTimer;
	
	private Vector3 lastSwipeVelocity;
	private int swipeSamples;
	private Vector3 accumulatedVelocity;
	
	/// <summary>
	/// Sets tapped for the release frame only; held-button frames drag targetPos instead.
	/// </summary>
	public virtual void TapOrSwipe(){
		tapped = false;
		if(Input.GetMouseButtonDown(0)){
			tapStartPos = Input.mousePosition;
			lastWorldTapPos = CastToGround();
			// The drag starts from where the chopper is, not from an old target.
			targetPos = transform.position;
			
		}
		if(Input.GetMouseButton(0)){			
			var worldTapCurrPos = CastToGround();								
			// Target follows the ground-space finger movement, capped at 4 units per frame.
			targetPos+=Vector3.ClampMagnitude((worldTapCurrPos-lastWorldTapPos) * 1f,4);
			targetPos.y = chopperHeight;
			moveSpeed = 0.5f;
			lastWorldTapPos = worldTapCurrPos;
			// Hold time counts only while the button is down and resets on release.
			tapTimer +=1*Time.unscaledDeltaTime;
		}
		if(Input.GetMouseButtonUp(0)){				
			tapEndPos = Input.mousePosition;											
			// Scales screen coordinates to 0..1. Example on 1920x1080: a 150 px horizontal move is
			// 0.078, under 0.1, so a release within 0.2 s counts as a tap.
			Vector3 screenDevide = new Vector3(Screen.width,Screen.height,100);
			screenDevide = new Vector3(1.0f/screenDevide.x, 1.0f/screenDevide.y, 1.0f/screenDevide.z);
			if(Vector3.Distance(Vector3.Scale(tapStartPos,screenDevide), Vector3.Scale(tapEndPos,screenDevide))<0.1f && tapTimer <0.2f)
				tapped = true;
			tapTimer = 0;
		}
	}
	//*******
	public virtual void Update (){
		if(!OverWorldManager.cinemaing)
			TapOrSwipe();
		waitTimer+=1*Time.unscaledDeltaTime;

		// Tap selection needs 2 s since Start, no cinema and a tap on this frame.
		if(waitTimer >=2 && OverWorldManager.cinemaing ==false && tapped){ 
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit point;
			// Unlike CastToGround, all layers are hit here, so nodes can be picked.
			int mask = -1;
			//check if the pointer is inside the UI
			PointerEventData eventData = new PointerEventData(EventSystem.current);   
			eventData.position =Input.mousePosition;
			List<RaycastResult> guiRaycastResultsList = new List<RaycastResult>();
			EventSystem.current.RaycastAll(eventData, guiRaycastResultsList);
			if (guiRaycastResultsList.Count == 0 && Physics.Raycast(ray, out point, 3000, mask)){
				targetPos = point.point;
				targetPos.x = Mathf.Clamp(targetPos.x,worldBounds.x,worldBounds.y);
				targetPos.z = Mathf.Clamp(targetPos.z,worldBounds.z,worldBounds.w);
				//put up the clicked a place, dummy
				if(projectorPrefab.activeSelf == false){
					projectorPrefab.transform.position = targetPos;
					Vector3 projectorPos = projectorPrefab.transform.position;
					projectorPos.y = projectorPrefab.transform.position.y+5.6f;
					projectorPrefab.transform.position = projectorPos;
					projectorPrefab.SetActive(true);
				}
				targetPos.y = chopperHeight;
				moveSpeed = 0.6f;
				//ah, change based on what node we hit!
				if(point.collider.tag == "CPPNode"){
					//jiggle if it's a node, no dummy!
					point.collider.SendMessage("ApplyJiggle",1.0f,SendMessageOptions.DontRequireReceiver);
					point.collider.SendMessage("RestoreDialogue",1.0f,SendMessageOptions.DontRequireReceiver);
				}
				if(point.collider.name.StartsWith("OWLevelNode")){//i'm a level node, dummy!
					// "OWLevelNode" is 11 characters, so this takes the four-digit id:
					// "OWLevelNode0101" gives "0101".
					var currentNodeLevelIDString = point.collider.name.Substring(11,4);
					var blocked = true;
					// A locked level leaves blocked true and pass false, which shows the
					// unlock-conditions notice below.
					var pass = false;//pass is no lives left and need to pass
					// An unlocked level is blocked again when the player has no lives for it and
					// has not beaten it.
					if(PlayerPrefs.GetInt("LevelUnlocked"+currentNodeLevelIDString)==1){ //if level is unlocked, no blocks
						blocked = false;
						if(PlayerPrefs.GetInt("CurrentLives")<=0 && PlayerPrefs.GetInt("LevelBeaten"+currentNodeLevelIDString)==0){ //maybe blocked from lives, dummy
							//update life text
						LifeCountAction.UpdateLifeCount();
						pass = true;
						blocked = true;
						}
					}
					// Unblocked: the chopper heads to the node centre, input stops through
					// cinemaing, and the UI receives the level id.
					if(!blocked){
						//jiggle the node you hit, dummy
						targetPos = point.collider.gameObject.transform.position;
						targetPos.y = chopperHeight;
						point.collider.gameObject.SendMessage("ApplyJiggle",1.0f);
						moveSpeed = 0.2f;
						OverWorldManager.cinemaing = true;
						//apply ui for level enter!
						levelEnterUI.SendMessage("ApplyIntro",1.0f);
						levelWorldText.SendMessage("UpdateText",point.collider.name.Substring(11,4));
						highScoreText.SendMessage("UpdateText",PlayerPrefs.GetInt("HighScore"+point.collider.name.Substring(11,4)));
						// apply Y!
						imageYellowSine.SendMessage("ApplyIn",1.0f);
						//update levelID that the Button UI will have to enter.
						GameObject.Find("ButtonParent").GetComponent<UILevelEnterAction>().levelIDString = point.collider.name.Substring(11,4);
						//update spritie!
						GameObject.Find("LevelScreenCap").GetComponent<LevelScreenCapGetter>().UpdateSprite();
					}
					// Blocked feedback appears only when no LevelNoFX is currently alive.
					if(blocked ==true && noNoNoGO == null){
						noNoNoGO = Instantiate(Resources.Load("LevelNoFX"),point.collider.gameObject.transform.position,Quaternion.identity) as GameObject;
						if(pass==true){//pass explain
							var myGo = Instantiate(Resources.Load("GenericNoticeUI"),Vector3.zero,Quaternion.identity) as GameObject;
							var textype = "LEVEL  LOCKED \n You're  out  of  lives!  \n Spin  the  SPINNER  for  a  chance  to  get  more!";
							// The out-of-lives hint points to old levels when no spins are left.
							if(PlayerPrefs.GetInt("CurrentSpins")<=0)
								textype = "LEVEL  LOCKED \n You're  out  of  lives!  \n Play  an  OLD  LEVEL  for  a  chance  to  get  more!";
							myGo.SendMessage("SetText",textype,SendMessageOptions.DontRequireReceiver);
						}
						if(!pass){//unlock explain
							var unlockNotice = Instantiate(Resources.Load("GenericNoticeUI"),Vector3.zero,Quaternion.identity) as GameObject;
							var result ="To  unlock  this  level,  you  must  ";
							LevelNodeAction lno = point.collider.transform.GetComponent<LevelNodeAction>();
							// Each condition becomes "\n•text•", and unknown strings give an empty
							// bullet. Example: ["win","nocrate"] gives "...must \n•win•\n•don't
							// use any crates•\n ...in the previous level!" before uppercasing.
							for(var j=0;j <lno.unlockConditions.Length;j++){
									result+="\n•";
									if(lno.unlockConditions[j]== "win"){
										result+="win";
									}
									if(lno.unlockConditions[j]== "lose"){
										result+="????";
									}
									if(lno.unlockConditions[j]== "allmonkey"){
										result+="defeat  all  monkeys";
									}
									if(lno.unlockConditions[j]== "allbanana"){
										result+="save  all  the  bananas";
									}
									if(lno.unlockConditions[j]== "perfectbanana"){
										result+="keep  all  bananas  untouched";
									}
									if(lno.unlockConditions[j]== "highaccuracy"){
										result+="have  high  accuracy  (75%)";
									}
									if(lno.unlockConditions[j]== "nocrate"){
										result+="don't  use  any  crates";
									}
									if(lno.unlockConditions[j]== "targetscore"){
										result+="get  a  high  score";
									}
									if(lno.unlockConditions[j]== "stretchscore"){
										result+="get  the  stretch  score";
									}
									if(lno.unlockConditions[j]== "levelsecret1"){
										result+="find  a  level  secret";
									}
									if(lno.unlockConditions[j]== "levelsecret2"){
										result+="find  another  level  secret";
									}
									if(lno.unlockConditions[j]== "levelsecret3"){
										result+="find  YET  ANOTHER  level  secret";
									}
									result+="•";
								}
							result+="\n ...in  the previous  level!";
							// Uppercased after assembly, so every notice line is all caps.
							result = result.ToUpper();
							unlockNotice.SendMessage("SetText",result,SendMessageOptions.DontRequireReceiver);
						}
						
					}
				}//level node
				if(point.collider.name.StartsWith("OWLevelExit")){//i'm a level exit node, dummy!
					//unblocked 0 is blocked from levels, 1 is unlocked world but needs bananas, -1 hit exit node from next world, 2 can press, 3 end of game!
					var unblocked = 0;
					// Reset on every exit tap; state 5 later reads wasExitNode for direction.
					wasExitNode = false;
					wasEndOfGame  = false;
					if(point.transform.GetComponent<EnterExitNodeAction>().isExit == true)
						wasExitNode = true;
					if(point.transform.GetComponent<EnterExitNodeAction>().isEndOfGame == true)
						wasEndOfGame = true;
					var currentGrabWorld = PlayerPrefs.GetInt("CurrentWorld");
					if(PlayerPrefs.GetInt("ExitNodeUnlocked"+currentGrabWorld)==1){
						unblocked = 1;
						if(PlayerPrefs.GetInt("WorldUnlocked"+(currentGrabWorld+1)) ==1){
							unblocked = 2;
							if(wasEndOfGame == true)
								unblocked = 3;
						}
					}
					// A non-exit (entry) node always gives -1, overriding the unlock checks above.
					if(wasExitNode == false)
						unblocked = -1;
					// Only 0 and 1 reach the locked notice.
					if(unblocked !=2 && unblocked !=-1 && unblocked !=3 && noNoNoGO == null){
						noNoNoGO = Instantiate(Resources.Load("LevelNoFX"),point.collider.gameObject.transform.position,Quaternion.identity) as GameObject;
						var worldLockedNotice = Instantiate(Resources.Load("GenericNoticeUI"),Vector3.zero,Quaternion.identity) as GameObject;
						var textType = "...";
						int percentNeeded = (int)GameManager.worldBananasNeeded[PlayerPrefs.GetInt("CurrentWorld")];
						int levInWorld = PlayerPrefs.GetInt("CurrentWorld")*100;
						// Example: world 2 at 60% gives 200 * 0.6 = 120; the +0.001 keeps a
						// product just below a whole number from truncating one lower.
						int bananasNeeded = (int)((levInWorld*(percentNeeded*0.01f))+0.001f);
						if(unblocked==0)
							textType = "WORLD  LOCKED! \nYou  must  WIN  more  levels  and  collect  "+bananasNeeded+"  BANANAS  to  continue  to  the  next  world! \nGood  luck!";
						if(unblocked==1)
							textType = "WORLD  STILL  LOCKED! \nYou  must  collect  "+bananasNeeded+"  BANANAS  to  continue  to  the  next  world! \nGood  luck!";
						worldLockedNotice.SendMessage("SetText",textType,SendMessageOptions.DontRequireReceiver);
					}
					// 2 and -1 both fly to the node; isExiting makes state 1 switch to 5 on
					// arrival.
					if(unblocked ==2 || unblocked ==-1){
						//jiggle the node you hit, dummy
						targetPos = point.collider.gameObject.transform.position;
						targetPos.y = chopperHeight;
						point.collider.gameObject.SendMessage("ApplyJiggle",1.0f);
						//change speed, start cinemaing
						moveSpeed = 0.2f;
						OverWorldManager.cinemaing = true;
						isExiting = true;
					}
					// End of game shows a notice only; the chopper does not travel.
					if(unblocked ==3 && noNoNoGO == null){
						//jiggle the node you hit, dummy
						point.collider.gameObject.SendMessage("ApplyJiggle",1.0f);
						noNoNoGO = Instantiate(Resources.Load("LevelNoFX"),point.collider.gameObject.transform.position,Quaternion.identity) as GameObject;
						var myGoBlocker = Instantiate(Resources.Load("GenericNoticeUI"),Vector3.zero,Quaternion.identity) as GameObject;
						string textType = "UNDER CONSTRUCTION! \nThis  is  the  end  for  now,  but  MORE  LEVELS  are  coming  soon! Come  back  later  for  more!";
						myGoBlocker.SendMessage("SetText",textType,SendMessageOptions.DontRequireReceiver);
					}
					
				}//level exit node
			} // raycast nothing, not UI
		} // if we are not going anywhere
		
		Vector3 targetDir = Vector3.zero;
		//!!!! STATE CHANGES BELOW
		if(state ==1){
			transform.position = Vector3.SmoothDamp(transform.position,targetPos,ref vel,moveSpeed);
			targetDir = targetPos - transform.position;
			// y is zeroed so the heading stays horizontal.
			targetDir.y =0;
			
			// Turning happens only beyond 1 unit. Within it, an exiting chopper hands the camera
			// off and moves to state 5, which stops this branch.
			if(Vector3.Distance(transform.position,targetPos)>1){
				// Turns at most 10 radians per second, then tilts 25 degrees about the camera's
				// right axis.
				secondTrans.forward = Vector3.RotateTowards(secondTrans.forward,targetDir,10*Time.deltaTime,1000);
				secondTrans.forward = secondTrans.forward.normalized;
				transform.rotation = secondTrans.rotation;
				transform.RotateAround(transform.position,Camera.main.transform.right,25);
			}else{
				// i just made it to my destination! this code run once on last frame of movement
				if(isExiting == true){
					GameObject.Find("CamParent").SendMessage("StopFollowingPlayer",SendMessageOptions.DontRequireReceiver);
					state = 5;
				}
			}
		}
		//apply crash
		if(state==2){
			// State 2 lasts one frame; it starts the clip and moves on.
			transform.GetChild(0).animation.Play("ChopperCrash");
			state  = 3;
		}
		//kill the chopper
		if(state == 3 && transform.GetChild(0).animation["ChopperCrash"].time >=3.5f ){
			// The explosion is placed at the model's third child, dropped to y = 0 and scaled by
			// 7.
			GameObject myGo = Instantiate(Resources.Load("ExplosionAPrefab"),transform.GetChild(0).GetChild(2).position,Quaternion.identity) as GameObject;
			myGo.SendMessage("ChangeScale",new Vector3(7.0f,7.0f,7.0f),SendMessageOptions.DontRequireReceiver);
			Vector3 explosionPos = myGo.transform.position;
			explosionPos.y = 0;
			myGo.transform.position = explosionPos;
			
			//de-crement the lives count
			var lives = PlayerPrefs.GetInt("CurrentLives");
			lives-=1;
			// Lives never go below 0. The new value is stored only when HILActive is 0, pro mode
			// is off and level 0102 is unlocked; otherwise lives stay unchanged.
			lives = Mathf.Max(lives,0);
			if(PlayerPrefs.GetInt("HILActive")==0	&& !GameManager.isProMode && PlayerPrefs.GetInt("LevelUnlocked0102")==1){
				PlayerPrefs.SetInt("CurrentLives",lives);
				GetMPPButtonAction.UpdateMe();
				LifeCountAction.UpdateLifeCount();
				
				OverWorldManager.AddCages();
			}
			//lose cinemaing, player can mash other buttons!
			OverWorldManager.cinemaing = false;
			// State 4 waits for the crash clip to stop, then returns to flying.
			state = 4;
		}
		//reset chopper back to normal
		if(state ==4 && transform.GetChild(0).animation.isPlaying == false){
			transform.GetChild(0).animation.Stop();
			transform.GetChild(0).animation.Play("ChopperFly");
			state = 1;
		}
		//fly away!
		if(state ==5){
			// accel reaches 1 after about a third of a second, giving a sideways speed of 100
			// units per second.
			accel+=3*Time.deltaTime;
			accel = Mathf.Clamp(accel,0,1);
			if(wasExitNode ==true){
				Vector3 flyPos = transform.position;
				flyPos.x = transform.position.x+(100*accel*Time.deltaTime);
				transform.position = flyPos;
				targetDir = Vector3.right;
			}
			if(wasExitNode ==false){
				Vector3 flyPos = transform.position;
				flyPos.x = transform.position.x-(100*accel*Time.deltaTime);
				transform.position = flyPos;
				targetDir = Vector3.left;
			}
			secondTrans.forward = Vector3.RotateTowards(secondTrans.forward,targetDir,10*Time.deltaTime,1000);
			secondTrans.forward = secondTrans.forward.normalized;
			transform.rotation = secondTrans.rotation;
			transform.RotateAround(transform.position,Camera.main.transform.right,25);
			//create and play iris
			if(madeIris == false){
				// Created once; the block below runs in the same frame and every frame after.
				irisGO = (GameObject)Instantiate(Resources.Load("UIIrisWipe"),Vector3.zero,Quaternion.identity);
				irisAnim = irisGO.GetComponent<Animation>();
				irisAnim.Play();
				irisGO.transform.localScale = new Vector3(0.001f,0.001f,0.001f);
				madeIris = true;
			}
			//swoopOut
			if(madeIris==true){
				// now have it track
				irisGO.transform.localScale = new Vector3(1,1,1);
				// When the wipe ends, the world steps by one. CurrentLevel -2 or -1 tells the next
				// scene's Start to use the entry or exit node.
				if(irisAnim.isPlaying == false){
					//load up the next level if it's done zoomint at ya
					var world = PlayerPrefs.GetInt("CurrentWorld");
					if(wasExitNode ==true){
						world+=1;
						PlayerPrefs.SetInt("CurrentWorld",world);
						PlayerPrefs.SetInt("CurrentLevel",-2);
					}
					if(wasExitNode ==false){
						world-=1;
						PlayerPrefs.SetInt("CurrentWorld",world);
						PlayerPrefs.SetInt("CurrentLevel",-1);
					}
					PlayerPrefs.Save();
					// Cleared so the next scene's Start adds no plays or spins again.
					GameManager.lastPlayAchievements = new string[0];
					GameManager.worldSwitching =true;
					// Game time stops; waitTimer and tap timing use unscaled time.
					Time.timeScale = 0;
					// Worlds below 10 get a leading zero: 3 gives "Overworld03", while 12 gives
					// "Overworld12".
					if(PlayerPrefs.GetInt("CurrentWorld")<10)
						Application.LoadLevel("Overworld0"+world);
					if(PlayerPrefs.GetInt("CurrentWorld")>=10)
						Application.LoadLevel("Overworld"+world);
				}	
			}
		}
		
	}//update
	/// <summary>
	/// Unlike tap targets, the y given here is not forced to chopperHeight.
	/// </summary>
	public virtual void SetTargetPos(Vector3 posi){
		targetPos = posi;
	}
}
//class
