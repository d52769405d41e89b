/*
 * Runs the title intro as a state machine in the static state field, starting at 5. Awake and
 * Start load the saved settings, write defaults on the first run and hide the title canvas. Update
 * then plays the helicopter attack, fades to white when it ends or on a click, brings in the title
 * canvas and the intro music, and from state 9 plays the canvas backwards and loads the overworld
 * for the saved world. Each block sets the next state, so when a condition is already met, several
 * blocks can run in one frame.
 */
using UnityEngine;

public class TitleScreenAction : MonoBehaviour {

	public GameObject heliGO;
	public GameObject mankGOA;
	public GameObject mankGOB;
	public GameObject mankGOC;
	public GameObject mankGOD;
	public GameObject mankGOE;
	public GameObject mankGOF;
	public GameObject mankGOG;
	public GameObject mankGOH;
	public GameObject titleScreenGO;
	public GameObject titleMonkeyGO;
	public GameObject treesRepeatParent;

	public float timer = 0;
	/// <summary>
	/// Static, so other classes can read and set it; this class steps it from 5 to 8 and from 9 to
	/// 10, but never sets 9 itself.
	/// </summary>
	public static int state = 5;

	public GameObject watermarkGO;

	public static AudioSource chimpyIntroAudioSrcA;
	public static AudioSource chimpyIntroAudioSrcB;

	private AnimationState heliAnimState;

	private bool playTitleNoise = false;

	public void Awake () {
		// Saved levels are integers scaled by the global factors; on a first run the keys are
		// absent, so GetInt gives 0 until Start writes defaults.
		GameManager.musicVolume = (PlayerPrefs.GetInt("MusicVolume") * GameManager.globalMusicScale);
		GameManager.soundVolume = (PlayerPrefs.GetInt("SoundVolume") * GameManager.globalSoundScale);
		GameManager.vibrationLevel = PlayerPrefs.GetInt("VibrationLevel");
		Application.targetFrameRate = 55;
	}

	// Use this for initialization
	public void Start () {
				
		watermarkGO = GameObject.FindGameObjectWithTag("Watermark");
		GameManager.disableCoconuts = true;
		titleScreenGO.SetActive(false);

		// NotFirstPlay reads 0 only until this block writes it, so these defaults are written
		// once.
		if (PlayerPrefs.GetInt("NotFirstPlay") == 0) {
			Debug.Log("Wow, this is the very first play ever!");
			PlayerPrefs.SetInt("NotFirstPlay", 1);

			//first five spins
			PlayerPrefs.SetInt("SoundVolume", 3);
			PlayerPrefs.SetInt("MusicVolume", 3);
			PlayerPrefs.SetInt("VibrationLevel", 1);
			// Recomputed because Awake already ran with the zero values.
			GameManager.musicVolume = (PlayerPrefs.GetInt("MusicVolume") * GameManager.globalMusicScale);
			GameManager.soundVolume = (PlayerPrefs.GetInt("SoundVolume") * GameManager.globalSoundScale);
			GameManager.vibrationLevel = PlayerPrefs.GetInt("VibrationLevel");
			PlayerPrefs.SetInt("CurrentSpins", 5);
			PlayerPrefs.SetInt("CurrentLives", 9);

			PlayerPrefs.SetInt("CurrentWorld", 1);
			PlayerPrefs.SetInt("CurrentLevel" , 1);
			PlayerPrefs.SetInt("ItemID0", -1);
			PlayerPrefs.SetInt("ItemID1", -1);
			PlayerPrefs.SetInt("ItemID2", -1);
		}

		GameManager.isProMode = false;
		if (PlayerPrefs.GetInt("GotMonkeyPopPlus") == 1) GameManager.isProMode = true;
	}
	
	// Update is called once per frame
	public void Update () {

		int whiteInTimeOffset = -5;

		// Starts the white fade-out and the helicopter and two monkey animations; a missing heliGO
		// throws instead of advancing.
		if(state == 5 ) {

			ScreenWhiteAction.WhiteFadeOut(0.5f, -999);

			if ( heliGO != null ) {
				heliGO.animation.Play();
				heliAnimState = heliGO.animation["MonkeyAttack"];
				mankGOA.animation.Play();
				mankGOE.animation.Play();
				state = 6;
			}
			if ( heliGO == null ) throw new System.Exception( "Need a Helicopter object in Title Screen Action");
		}

		if( state == 6) {
						
			// Moves on once MonkeyAttack is past 80% of its length, or straight away on a click.
			if (heliAnimState.normalizedTime > 0.8f || Input.GetMouseButtonDown(0) ) {
				ScreenWhiteAction.MoveForward();

				ScreenWhiteAction.WhiteFadeIn(0.85f, whiteInTimeOffset);
				DdFn.FadeSound( (AudioSource) heliGO.GetComponent(typeof(AudioSource)), 0.65f,  0);
				heliGO.transform.parent.gameObject.BroadcastMessage("FadeOut");

				state = 7;
				timer = 0;
			}
		}

		if(state == 7) {
			timer += 1 * Time.deltaTime;
			// Waits 2 seconds of game time after the fade-in starts before swapping the trees for
			// the title canvas.
			if ( titleScreenGO != null && timer >= 2 ) {
				treesRepeatParent.SetActive(false);
				titleScreenGO.SetActive(true);
				titleScreenGO.animation.Play("TitleScreenEnter");
				titleMonkeyGO.animation.Play("Dance");
				titleMonkeyGO.SendMessage("SetState", 3);
				DdFn.PlayAnySound("TitleScreenDown", 1, 1);
				state = 8;
			}
			if (titleScreenGO == null) throw new System.Exception("Need a Title Screen canvas object in Title Screen Action");
		}

		if( state == 8 ) {

			// playTitleNoise limits this to one run, on the first frame the enter clip is past 0.4
			// seconds.
			if (playTitleNoise == false && titleScreenGO.animation["TitleScreenEnter"].time > 0.4f){
				DdFn.PlayAnySound("ChimpyPOP", 1.5f, 1);
				DdFn.PlayAnySound("ChimpyPOPMonk", 1.5f, 1);
				float startDelay = 1.4f;
				float introSFXVol = 1.9f;
				//do this now, since we're awake
				GameObject introAudioA = new GameObject();
				GameObject introAudioB = new GameObject();
				// Kept across scene loads so the intro music goes on playing after state 10 loads
				// the overworld.
				DontDestroyOnLoad(introAudioA);
				DontDestroyOnLoad(introAudioB);
				chimpyIntroAudioSrcA = (AudioSource) introAudioA.AddComponent( typeof(AudioSource) );
				chimpyIntroAudioSrcA.clip = (AudioClip)Resources.Load("CPIntroA",typeof(AudioClip)); 
				chimpyIntroAudioSrcA.volume = introSFXVol * (GameManager.musicVolume*0.3f);

				chimpyIntroAudioSrcB = (AudioSource) introAudioB.AddComponent( typeof(AudioSource) );
				chimpyIntroAudioSrcB.clip = (AudioClip)Resources.Load("CPIntroB",typeof(AudioClip)); 
				chimpyIntroAudioSrcB.volume = introSFXVol * (GameManager.musicVolume*0.3f);
				chimpyIntroAudioSrcB.loop = true;
				GameManager.currentMusic = chimpyIntroAudioSrcB;

				// Timed on the audio DSP clock: A starts 1.4 s from now, and the looping B starts
				// 2.76 s later, at 4.16 s.
				chimpyIntroAudioSrcA.PlayScheduled(AudioSettings.dspTime + startDelay);
				chimpyIntroAudioSrcB.PlayScheduled(AudioSettings.dspTime + startDelay + 2.76f);
				playTitleNoise = true;
			}

			// Runs every frame while state stays 8 after the enter clip ends, hiding the intro
			// actors and turning coconuts back on.
			if (titleScreenGO.animation.IsPlaying("TitleScreenEnter") == false) {
				heliGO.SetActive(false);
				mankGOA.SetActive(false);
				mankGOE.SetActive(false);
				GameManager.disableCoconuts = false;
			}
		}

		if(state == 9) {
			Camera.main.animation.Play("CameraOut");
			// Speed -1 from normalized time 1 plays the enter clip backwards from its end.
			titleScreenGO.animation["TitleScreenEnter"].speed = -1;
			titleScreenGO.animation["TitleScreenEnter"].normalizedTime = 1;
			titleScreenGO.animation.CrossFade("TitleScreenEnter", 0.1f);
			state = 10;
		}

		if (state == 10 && titleScreenGO.animation.IsPlaying("TitleScreenEnter")==false ) {

			//hack first play ever
			if (watermarkGO != null)	watermarkGO.SendMessage("KickOff", SendMessageOptions.DontRequireReceiver);

			// A world of 0 (key never written) becomes world 1.
			if (PlayerPrefs.GetInt("CurrentWorld")==0) PlayerPrefs.SetInt("CurrentWorld", 1);
			int currentWorld = PlayerPrefs.GetInt("CurrentWorld");

			Time.timeScale = 1;

			PlayerPrefs.Save();

			// Worlds below 10 get a leading zero: world 3 loads Overworld03, world 12 loads
			// Overworld12.
			if ( PlayerPrefs.GetInt("CurrentWorld") < 10 ) Application.LoadLevel("Overworld0" + currentWorld);
			if ( PlayerPrefs.GetInt("CurrentWorld") >= 10 ) Application.LoadLevel("Overworld" + currentWorld);

		
			//State is now 10
		}
	}
}
