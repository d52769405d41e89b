/*
 * Runs a level's match flow, plus some audio and editor helpers, in Unity. Almighty copies its
 * inspector settings into GameManager's static fields in Awake and resets the per-match counters.
 * Each frame it checks the end rules for the current game mode and calls EndMatch, which writes
 * banana, beaten and high-score values to PlayerPrefs under keys built from the level ID.
 * AudioFader and AudioVolumeLock move an AudioSource's volume over time: the first survives scene
 * loads and ramps to zero or to a target, the second scales by GameManager's volume settings and a
 * fade factor. BananaCountCrawler runs only in the editor, loading each numbered level of a world
 * in turn and totalling the objects tagged Banana.
 */
using UnityEngine;

[System.Serializable]
public class ChangeAnyValue : MonoBehaviour
{
	public string scriptName;
	public string variableName;
	public object variableValue;
	
	public bool beginOnStart;

	bool changeActive;

	public object myComponent;
	public object myVariable;
	public object myValue;

	
	public virtual void Start()
	{
		// changeActive is only set here and is read nowhere in this class; subclasses can override
		// the virtual methods.
		if(beginOnStart == true){ changeActive = true; }
	}
	
	public virtual void Update () {
	}
	
	public virtual void ActivateChange()
	{
	}
}
/// <summary>
/// ExecuteInEditMode makes Update run in the editor as well, so the object faces lookAtPoint while
/// the scene is being edited.
/// </summary>
[System.Serializable]
[ExecuteInEditMode]
public class EditModeLookAt : MonoBehaviour
{
    public Vector3 lookAtPoint = Vector3.zero;
	
    public virtual void Update() {
        // lookAtPoint is a world-space position, so the rotation ignores where the parent is.
        transform.LookAt(lookAtPoint);
    }
}
[System.Serializable]
public class ActionHUDAction : MonoBehaviour
{
    public GameObject arrowGO;

    public virtual void Start()
    {
    }
    
    // Update is called once per frame
    public virtual void Update () {
    
    }
}
[System.Serializable]
public class Almighty : MonoBehaviour
{
	/// <summary>
	/// The numbers in this tooltip are the values Update compares against GameManager.gameMode: 0
	/// uses the banana rules, and 1 or 2 use the monkey-defeat rules.
	/// </summary>
	[Tooltip("What game mode? \n0 = Protect the bananas \n1 = Holey Monkeys \n2 = Monkey Massacre")]
	public int gameMode;
	
	[Tooltip("Is the match timed?")]
	public bool isTimed;
	
	[Tooltip("time the match will last (in seconds)")]
	public float matchTimer = 30;
	
	[Tooltip("ID of monkey that should not be hit during the match.\n0: Monkey \n1: Chunkey \n2: Shrunkey \n3: Spunkey \n4: Clunkey \n5: SpiderMonkey(?) \n6: Cosmonkey(?) \n-1: means no monkeys are blacklisted. \n-2: will cause the match to fail")]
	public int spareThisMonkey = -1;
	
	[Tooltip("Coconuts will be sped up times this amount. For when you need a far away camera but without a delay when hitting monkeys.")]
	public float coconutSpeedMultiply = 1;
	
	[Tooltip("Make a poo at a random time in the future between Min seconds and Max seconds.")]
	public float pooRateMin = 0;
	
	
	public float pooRateMax = 0;
	
	[Tooltip("How long for a speed boost to flip back to normal after being toggled.")]
	public float speedBoostSwitchTimer = 0;
	
	[Tooltip("1 for a normal day. 5 for an overbright day.")]
	public float maxSunBrightness;
	
	[Tooltip("Is it raining in this level?")]
	public bool isRaining;
	
	[Tooltip("How fast is the base time speed of the level. Usually 1.")]
	public float levelBaseTimeScale = 1;
	
	[Tooltip("How slow does a time warp crate slow things down? 0.5 is a good start")]
	public float levelSlowTimeScale = 0.5f;
	
	
	public static AudioSource rainAudioSource;
	
	public float prevRealTime;
	public float thisRealTime;
	public int bananaCountTimer;
	public bool didCountBananas;

	/// <summary>
	/// These are the editor-only time-warp steps; index 3 gives the normal scale of 1.0.
	/// </summary>
	private float[] timeSpeeds = new float[] {0.02f, 0.25f, 0.5f, 1.0f, 2.0f, 4.0f};
	private int timeSpeedsIndex = 3;


	public virtual void Awake () {
		
		// Every GameManager field is static, so each one is reset here; otherwise values from a
		// previously played level would carry into this match.
		GameManager.gameMode = gameMode; // set gamedata here from these variables
		GameManager.isTimed = isTimed;
		GameManager.matchTimer = matchTimer;
		GameManager.spareThisMonkey = spareThisMonkey;
		
		GameManager.holeGOArray = GameObject.FindGameObjectsWithTag("Hole");
		GameManager.holeBlacklistIndex = -1;
		
		// This takes four characters after the five-character "Level" prefix. A scene named
		// "Level0103" gives "0103", which becomes the suffix of every PlayerPrefs key below. Scene
		// names shorter than nine characters make Substring throw.
		GameManager.levelIDString = Application.loadedLevelName.Substring(5, 4);
		
		GameManager.bananaCount = 0;
		GameManager.yellowBananaCount = 0;
		GameManager.yellowSavedCount = 0;
		GameManager.coconutsThrown = 0;
		GameManager.coconutMonkeyHitCount = 0;
		GameManager.coconutSpeedMultiply = coconutSpeedMultiply;
		
		GameManager.pooRateMin = pooRateMin;
		GameManager.pooRateMax = pooRateMax;
		GameManager.speedBoostSwitchTimer = speedBoostSwitchTimer;
		GameManager.maxSunBrightness = maxSunBrightness;
		GameManager.isRaining = isRaining;
		
		GameManager.levelBaseTimeScale = levelBaseTimeScale;
		GameManager.levelSlowTimeScale = levelSlowTimeScale;
		
		GameManager.matchStarted = false; // set some bools
		GameManager.matchEnded = false;
		GameManager.matchLost = false;
		GameManager.matchForfeited = false;
		
		GameManager.matchScore = 0; // set stuff here for starting values
		GameManager.monkeyCount = 0;
		GameManager.spawnTreesActive = 0;
		
		GameManager.monkeysDefeated = 0;
		GameManager.monkeysTotal = 0;
		GameManager.allMonkeysInMatch = 0;
		
		GameManager.bananaGotTouched = false;
		GameManager.foundLevelSecret = 0;
		
		GameManager.crateUsed = false;
		GameManager.isNuking = false;
		PauseItemAction.noTouchie = false;
		
		GameManager.lastMonkeyKilled = -1; // set this to something easily available
		GameManager.killComboCount = 0;
		// Coconuts start disabled; EndMatch disables them again, and this class never turns them
		// on.
		GameManager.disableCoconuts = true;
		
		GameManager.lastPlayAchievements = new string[0]; // this gets accessed for win- and lose-screens
		
		GameObject myWhiteOut = Instantiate (Resources.Load ("ScreenWhiteIn"), new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
		myWhiteOut = myWhiteOut.transform.Find("ScreenWhitePanel").gameObject;
		// Sent with DontRequireReceiver, so the prefab's panel does not have to have a SetWait
		// handler.
		myWhiteOut.SendMessage("SetWait", 1f, SendMessageOptions.DontRequireReceiver);
		Application.targetFrameRate = 50;
	}
	

	public virtual void Start () // do some checks here
	{
		GameManager.disablePause = false;
	
		GameObject[] bgo = GameObject.FindGameObjectsWithTag("Banana");
	
		// These checks only log errors; the match still runs with the mismatch.
		if(bgo.Length > 0 && gameMode == 2){ Debug.LogError("There are bananas in this scene, but the game mode is not about protecting them!"); }
		if(bgo.Length == 0 && gameMode == 0){ Debug.LogError("There are NO bananas in this scene! How are you gonna protect no bananas?"); }
	
		if(isRaining == true)
		{
			Instantiate (Resources.Load ("RainPrefab"), transform.position, Quaternion.identity);
		}
		
		// set banana shadows in 
		var bGOArray = GameObject.FindGameObjectsWithTag("Banana");
		for (var i = 0; i < bGOArray.Length; i++)
		{
			// The first BananasTaken bananas in the tag-search order count as already collected
			// and are shadowed. The rest add to yellowBananaCount, which EndMatch adds to the
			// saved totals. Example: 5 bananas with 2 taken shadows indices 0 and 1 and adds 3.
			if( i >= PlayerPrefs.GetInt("BananasTaken"+GameManager.levelIDString) ){ GameManager.yellowBananaCount++; }
			
			if(i < PlayerPrefs.GetInt("BananasTaken"+GameManager.levelIDString))
			{
				bGOArray[i].SendMessage("ApplyShadow", 1.0F, SendMessageOptions.DontRequireReceiver );
			}
		}
	}


	// Update is called once per frame
	public virtual void Update ()
	{
		if(didCountBananas == false){
			// The counter starts at 0 and is incremented after this check, so the block runs on
			// the fifth Update. After that, didCountBananas stops both the block and the counter.
			if(bananaCountTimer > 3){ // delay this to be sure the Start functions of the banana prefab and teleporter have run
				PlayerPrefs.SetInt("AllBananasInLevel"+GameManager.levelIDString, GameManager.bananaCount);
				
				// The int cast truncates: with 15 monkeys, 15*0.9 = 13.5 gives a target of 13, and
				// mode 1 gives 15*0.8 = 12.
				GameManager.monkeyDefeatTarget = (int) (GameManager.allMonkeysInMatch * 0.9f);
				if(GameManager.gameMode == 1){ GameManager.monkeyDefeatTarget = (int) (GameManager.allMonkeysInMatch * 0.8f); }
				
				GameObject objectives = Instantiate (Resources.Load ("UIObjectives"), Vector3.zero, Quaternion.identity) as GameObject;
				// The objectives UI gets this object so it can later send IncrementState back to
				// it.
				objectives.SendMessage("GetCreator", gameObject);
				didCountBananas = true;
			}
			bananaCountTimer++;
		}
		
	
		if(isTimed == true && GameManager.matchStarted == true)
		{
			GameManager.matchTimer -= 1*Time.deltaTime;
			// Clamping at zero keeps the timer from going negative; the end rules below test for
			// <= 0.
			GameManager.matchTimer = Mathf.Max(0, GameManager.matchTimer);
		}
		
		// A forfeit only clears the achievements and marks the match ended. EndMatch is not called
		// here, and the matchEnded guards then stop every rule below.
		if(GameManager.matchForfeited == true && GameManager.matchEnded == false)
		{
			GameManager.lastPlayAchievements = new string[0];
			GameManager.matchEnded = true;
		}
	
		// ######################################
		// Match Ending rules for: Protect the Bananas
		// ######################################	
		
		if(GameManager.gameMode == 0)
		{
	
			// The loss check comes first. If the last banana goes in the same frame the monkeys
			// run out, this check sets matchEnded first, so the win below cannot also fire.
			if(GameManager.bananaCount == 0 && GameManager.matchEnded == false)
			{
				EndMatch(false);
				GameManager.matchEnded = true;
			}
			
			// WIN: no_monkeys && no_spawntrees && bananas
			if(GameManager.bananaCount != 0 && GameManager.monkeyCount == 0 && GameManager.spawnTreesActive == 0  && GameManager.matchEnded == false)
			{                   
				EndMatch(true);
				GameManager.matchEnded = true;
			}
			
			// WIN: !no_monkeys && !no_spawntrees && time_elapsed
			if(GameManager.isTimed == true && GameManager.matchEnded == false && GameManager.matchTimer <= 0)
			{                   
				EndMatch(true);
				GameManager.matchEnded = true;
			}
			
 		}

		// ######################################
		// Match Ending rules for: Chimpocalypse & Cyclogravistic Assault
		// ######################################	
		
		if(GameManager.gameMode == 1 || GameManager.gameMode == 2)
		{
			// WIN: no_monkeys && no_spawntrees && !time_elapsed
			if(GameManager.isTimed == false && GameManager.monkeyCount == 0 && GameManager.spawnTreesActive == 0 && GameManager.matchEnded == false)
			{

				if(GameManager.monkeysDefeated >= GameManager.monkeyDefeatTarget)
				{
					EndMatch(true);
					GameManager.matchEnded = true;
				}
				if(GameManager.monkeysDefeated < GameManager.monkeyDefeatTarget)
				{
					EndMatch(false);
					GameManager.matchEnded = true;
				}

			}

			// WIN: time_elapsed
			if(GameManager.isTimed == true && GameManager.matchEnded == false && GameManager.matchTimer <= 0)
			{
				if(GameManager.monkeysDefeated >= GameManager.monkeyDefeatTarget)
				{
					EndMatch(true);
					GameManager.matchEnded = true;
				}
				if(GameManager.monkeysDefeated < GameManager.monkeyDefeatTarget)
				{
					EndMatch(false);
					GameManager.matchEnded = true;
				}
			}
		}
		
		
		// -2 is a flag written to GameManager.spareThisMonkey during play; this class only copies
		// the inspector value in Awake.
		if(GameManager.matchEnded == false && GameManager.spareThisMonkey == -2) // lose by killing bad monkey
		{
			GameManager.lastPlayAchievements = new string[1];
			GameManager.lastPlayAchievements[0] = "lose";
			GameManager.matchEnded = true;
			EndMatch(false);
		}
		
		
		//#### debug stuff below
		//#### timewarp
		if(Application.isEditor )
		{
			// Application.isEditor limits these keys to the editor. The index is clamped to 0..5,
			// so repeated presses stay at 0.02 or 4.0.
			if (Input.GetKeyDown(KeyCode.LeftArrow))
			{	
				timeSpeedsIndex--;
				timeSpeedsIndex = Mathf.Max(0, timeSpeedsIndex);
				Time.timeScale = timeSpeeds[timeSpeedsIndex];
			}
			if (Input.GetKeyDown(KeyCode.RightArrow))
			{	
				timeSpeedsIndex++;
				timeSpeedsIndex = Mathf.Min(timeSpeeds.Length-1, timeSpeedsIndex); 
				Time.timeScale = timeSpeeds[timeSpeedsIndex];
			}
		}
	}
	
	
	
	// ################################
	
	// Sent by UIObjectivesAction once the objectives are tapped away: the countdown starts the match.
	public virtual void IncrementState () {
		Instantiate (Resources.Load ("UICountDown"), Vector3.zero, Quaternion.identity);
	}
	
	public virtual void EndMatch (bool wonIt) {
	  
	  // The current music and the rain source, when it is set, are handed to DdFn.FadeSound with
	  // different numbers.
	  DdFn.FadeSound(GameManager.currentMusic, 1f, 0);
	  if(rainAudioSource != null) DdFn.FadeSound(rainAudioSource, 0.5f, 0.5f);
	  
	  if(wonIt == false)
	  {
	   GameManager.lastPlayAchievements = new string[1];
	   GameManager.lastPlayAchievements[0] = "lose";
	   Instantiate (Resources.Load ("UILose"), Vector3.zero, Quaternion.identity);
	   GameManager.matchLost = true;
	  }
	  
	  if(wonIt == true)
	  {
	   // This adds to the saved count and does not replace it. Example: 2 already taken plus 3
	   // yellow this match stores 5, and the same 3 are added to AllBananasTaken.
	   int tempYellowBanana = PlayerPrefs.GetInt("BananasTaken"+GameManager.levelIDString);
	   tempYellowBanana += GameManager.yellowBananaCount;
	   PlayerPrefs.SetInt("BananasTaken"+GameManager.levelIDString, tempYellowBanana);
	  
	   int tempYellowBananaTotal = PlayerPrefs.GetInt("AllBananasTaken");
	   tempYellowBananaTotal += GameManager.yellowBananaCount;
	   PlayerPrefs.SetInt("AllBananasTaken", tempYellowBananaTotal);
	   
	   PlayerPrefs.SetInt("LevelBeaten"+GameManager.levelIDString, 1);
	   
	   // A missing key reads as 0, so any positive score on a first win is stored.
	   if(PlayerPrefs.GetInt("HighScore"+GameManager.levelIDString) < GameManager.matchScore)
	   {
	   		PlayerPrefs.SetInt("HighScore"+GameManager.levelIDString, GameManager.matchScore);
	   }
	   
	   Instantiate (Resources.Load ("UIWin"), Vector3.zero, Quaternion.identity);
	  }
	  
	  GameManager.disableCoconuts = true;
	  // UISineDoors is created on both outcomes, after the win or lose UI.
	  Instantiate (Resources.Load ("UISineDoors"), Vector3.zero, Quaternion.identity);
	}
}
[System.Serializable]
public class AudioFader : MonoBehaviour
{
	// This script makes audio sources fade out gradually.
	public AudioSource audioSourceToFade;
	/// <summary>
	/// During fade-out, volume drops by fadeSpeed*initialAudioVolume per unscaled second. During
	/// fade-in, it rises by fadeSpeed*targetAudioVolume.
	/// </summary>
	public float fadeSpeed = 1;
	public float fadeStartDelay;
	bool activated = false;
	bool fadeOutActivated = false;

	public float initialAudioVolume = 1;
	public float targetAudioVolume = 1;


	public virtual void Start()
	{
		// Any other tagged fader driving the same AudioSource is destroyed, so the newest fader
		// alone controls it. Tagged objects must carry an AudioFader, or GetComponent returns null
		// here.
		var myGOArray = GameObject.FindGameObjectsWithTag("AudioFader");
		
		for (var i = 0; i < myGOArray.Length; i++)
		{
			AudioSource tempAudioSource = myGOArray[i].GetComponent<AudioFader>().audioSourceToFade;
			if(tempAudioSource != null && myGOArray[i] != gameObject && tempAudioSource == audioSourceToFade)
			{
				Destroy(myGOArray[i]);
			}
		}
		
		// The fader outlives scene loads, so a fade started before a level change can finish.
		DontDestroyOnLoad(gameObject);
	}
	
	public virtual void Update()
	{
		if(activated == true)
		{
			// The start delay counts in scaled time, while the volume ramp uses unscaled time.
			// While Time.timeScale is 0, the delay does not run down.
			fadeStartDelay -= 1*Time.deltaTime;

			if(audioSourceToFade != null && fadeStartDelay <= 0)
			{
				// Example: a start volume of 0.9 gives initialAudioVolume 1.0; at fadeSpeed 1 the
				// volume falls 1.0 per second and reaches zero after about 0.9 s.
				audioSourceToFade.volume -= fadeSpeed*initialAudioVolume*Time.unscaledDeltaTime;
				// The threshold catches values near zero. The 0.1 s Destroy delay means this block
				// can run for a few more frames.
				if(audioSourceToFade.volume <= 0.0001f){ Destroy(gameObject, 0.1f); }
			}
		}
		
		if(fadeOutActivated == true)
		{
			fadeStartDelay -= 1*Time.deltaTime;

			if(audioSourceToFade != null && fadeStartDelay <= 0)
			{
				// fadeOutActivated drives this rising ramp. Example: a target of 0.5 at fadeSpeed
				// 2 rises 1.0 per second, so from silence it takes 0.5 s.
				audioSourceToFade.volume +=fadeSpeed*targetAudioVolume*Time.unscaledDeltaTime;
				if(audioSourceToFade.volume >= targetAudioVolume)
				{
					// The volume is snapped to the target so the last step cannot overshoot it.
					audioSourceToFade.volume = targetAudioVolume;
					Destroy(gameObject, 0.1f);
				}
			}
		}
	}
	
	
	public virtual void FadeOut(AudioSource myAudioSource, float myFadeSpeed, float myFadeStartDelay)
	{
		audioSourceToFade = myAudioSource;
		fadeSpeed = myFadeSpeed;
		fadeStartDelay = myFadeStartDelay;
		
		// The extra 0.1 keeps the ramp rate above zero even when the source is already silent.
		// myAudioSource must not be null, since it is read here.
		initialAudioVolume = audioSourceToFade.volume+0.1f;
		
		// Setting one flag and clearing the other stops a running fade-in from fighting this
		// fade-out.
		activated = true;
		fadeOutActivated = false;
	}
	
	public virtual void FadeIn(AudioSource myAudioSource, float myFadeSpeed, float myFadeStartDelay, float myTargetAudioVolume)
	{
		audioSourceToFade = myAudioSource;
		fadeSpeed = myFadeSpeed;
		fadeStartDelay = myFadeStartDelay;

		targetAudioVolume = myTargetAudioVolume;
		
		// This clears the fade-out flag, so a pending fade-out on this object stops.
		activated = false;
		fadeOutActivated = true;
	}
}
[System.Serializable]
public class AudioVolumeLock : MonoBehaviour
{
	// This script locks a gameobject's audio source to a certain value, while taking the audio volume setting from the player account into account.
	// Means, no matter what tomfoolery is going on with this audio source's volume, it will always play at the volume set in the account.

	AudioSource myAudioSource;
	public float eventualAudioVolume;
	
	public bool disableSoundAtStart;
	public bool fadeIn;
	
	float fadeFactor;
	public float fadeSpeed = 1;
	bool fadeOut;
	public float fadeOutSpeed = 1;

	public virtual void Awake()
	{
		myAudioSource  = gameObject.GetComponent<AudioSource>();
		
		if(myAudioSource == null)
		{
			Debug.LogError("No audio source detected in " +gameObject.name);
		}
		
		// The source starts silent; Update and AdjustVolume raise it from here.
		myAudioSource.volume = 0;
	}
	
	public virtual void Start()
	{
		// Within the first two seconds after a level load, this repeats the silencing from Awake.
		if(Time.timeSinceLevelLoad < 2 && disableSoundAtStart == true)
			myAudioSource.volume = 0;
	}

	public virtual void Update()
	{
		// Once two seconds have passed, the volume is applied a single time. fadeFactor jumps to 1
		// unless fadeIn is set, in which case the ramp below takes over. Clearing the flag keeps
		// this from repeating.
		if(Time.timeSinceLevelLoad >= 2 && disableSoundAtStart == true)
		{
			if(fadeIn == false)
				fadeFactor = 1;
			AdjustVolume();
			disableSoundAtStart = false;
		}
		
		// The ramp stops once fadeFactor reaches 0.999. With both fadeIn and disableSoundAtStart
		// off, Update never calls AdjustVolume, so the zero volume set in Awake remains.
		if(fadeOut == false && fadeIn == true && fadeFactor < 0.999f)
		{
			fadeFactor+= fadeSpeed*Time.deltaTime;
			
			fadeFactor = Mathf.Clamp01(fadeFactor);

			AdjustVolume();
		}
		
		if(fadeOut == true)
		{
			// A fade-out also overrides any running fade-in. At fadeOutSpeed 1, fadeFactor falls
			// from 1 to 0 in one scaled second, and AdjustVolume keeps writing the resulting zero
			// every frame after that.
			fadeFactor-= fadeOutSpeed*Time.deltaTime;
			
			fadeFactor = Mathf.Clamp01(fadeFactor);

			AdjustVolume();
		}
		
	}
	
	public virtual void FadeOut()
	{
		fadeOut = true;
	}
	
	public virtual void AdjustVolume()
	{
		// Example: soundVolume 0.8, globalSoundScale 1, eventualAudioVolume 0.5 and fadeFactor 1
		// give 0.4.
		myAudioSource.volume = GameManager.soundVolume * GameManager.globalSoundScale * eventualAudioVolume * fadeFactor;
	}
}
[System.Serializable]
public class BananaCountAction : MonoBehaviour
{
	public UnityEngine.UI.Text	myText;

	public virtual void Start()
	{
		// A missing key reads as 0, giving "x0".
		myText.text = "x"+PlayerPrefs.GetInt("AllBananasTaken");
	}
	
	public virtual void Update()
	{
	}
}
[System.Serializable]
public class BananaCountCrawler : MonoBehaviour
{
	int levelIncrement = 1;     // Level to check banana count from.
	/// <summary>
	/// 99 is the idle state, so the crawler does nothing outside the editor. It steps 0 → 1 → 2 → 3
	/// → 0: load a level, wait for loading, count, wait, then move to the next level.
	/// </summary>
	int state = 99;             // Level-checking state.
	public string world;
	
	float timer = 0;

	int totalCrawlerBananaCount = 0;	
	
	public virtual void Awake ()
	{
		// The crawler must survive the level loads it triggers itself, or it would stop after the
		// first one.
		DontDestroyOnLoad(gameObject.transform.gameObject);
	}

	public virtual void Start()
	{ // for finding the total banana count in all levels of a world
		if(Application.isEditor)
		{
			Debug.Log("Begin banana crawler.");
			state = 0;
		}
	}
	
	public virtual void Update ()
	{

		if(state == 0)
		{
		// Get the banana count of a level
			string tempLevelString = null;
			timer = 0;
			
			// Levels are zero-padded to two digits: 3 becomes "03" and 12 stays "12". With world
			// "01", level 3 loads "Level0103".
			if(levelIncrement <= 9)
			{	tempLevelString = ("0"+levelIncrement);	}
			if(levelIncrement > 9)
			{	tempLevelString = (""+levelIncrement); }
			
			// The crawl stops at the first level number that cannot be loaded, so a missing number
			// ends it even if later levels exist.
			if(Application.CanStreamedLevelBeLoaded("Level"+ world +tempLevelString))          // Is a level of this number available?
			{
				Debug.Log("Loading Level" +world +tempLevelString);
				Application.LoadLevel("Level"+ world +tempLevelString);               // We gotta count bananas
				state = 1;                                                          // Next state is waitnextframe
			}
			else                                                                // We're done, no more levels to read banana counts from (also these are 1 to 10, not 11)
			{
				// A timeScale of 0 freezes the last loaded level once the count is done.
				// levelIncrement-1 is how many levels were counted.
				Time.timeScale = 0;
				Debug.Log("Done banana crawling! Found " +(totalCrawlerBananaCount) +" bananas in "+ (levelIncrement-1) +" Levels in World "+world+"!");

				state = 99;                                                         // Next state is do nothing
			}
		}
		
		// The state checks are separate ifs rather than else-ifs, so a state set in one block can
		// be handled by a later block in the same frame.
		if(state == 1)
		{
		// wait for a frame, so the banana and stacker teleporter objects both know they want to count towards the banana count
			if(Application.isLoadingLevel == false) state = 2;
			
			timer += 1*Time.unscaledDeltaTime;
		}
		if(state == 2)
		{
		// Count the bananas in this level.
			var bananaGameObjectArray = GameObject.FindGameObjectsWithTag("Banana");
			Debug.Log("Found " +bananaGameObjectArray.Length +" bananas in World "+world+", Level "+levelIncrement);
			// Only objects tagged Banana are counted; the total is logged once the crawl ends.
			totalCrawlerBananaCount += bananaGameObjectArray.Length;
			
			levelIncrement +=1;
			state = 3;
			// Resetting the timer here means state 3, which runs in this same frame, adds one
			// frame's time before its check can pass. The next level load therefore waits at least
			// one more frame.
			timer = 0;
		}
		if(state == 3)
		{
		// wait for a frame, allow GC
			if(timer >0.001f) state = 0;
			
			timer += 1*Time.unscaledDeltaTime;
		}
		
	}
}
