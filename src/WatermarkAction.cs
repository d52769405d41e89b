/*
 * Keeps one watermark image across scene loads and fades it in to half opacity; when the saved
 * purchase flag is set, it swaps in the Plus sprite and adds nine lives. Outside the title scene
 * Awake starts this at once; on the title scene it waits for KickOff. In the editor, LateUpdate
 * also handles debug keys that rewrite saved progress, and takes screenshots that are cropped to
 * 16:9 about a second later. AdRewards turns an ad result code into a prize panel or a notice.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;


public class WatermarkAction : MonoBehaviour {
	private bool switchey;
	public Image myImage;

	/// <summary>
	/// 0 idles, 1 applies the purchase upgrade once, 2 fades in; only Awake and KickOff set it to
	/// 1.
	/// </summary>
	private int state;

	private string screenCapPath = string.Empty;
	private float screenCapTimer = 0;
	private bool scheduledScreenCapResize;

	// Use this for initialization
	public void Awake () {
		
		DontDestroyOnLoad(this.transform.gameObject);

		Color colorTemp = myImage.color;
		colorTemp.a = 0;
		// Hidden on the title scene until KickOff; other scenes start opaque, and state 2 clamps
		// that to 0.5 on its first frame.
		myImage.color = colorTemp;

		if (Application.loadedLevelName != "TitleScreen") {
			colorTemp = myImage.color;
			colorTemp.a = 1;
			myImage.color = colorTemp;
			state = 1;
		}

	}


	// Update is called once per frame
	public void LateUpdate () {


		if (state == 1){
			// KickOff can set state 1 again, so each call adds nine more lives while the flag is
			// set.
			if (PlayerPrefs.GetInt("GotMonkeyPopPlus") == 1) {
				myImage.sprite = Resources.Load("WatermarkPlus", typeof(Sprite)) as Sprite;
				transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
				transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
				GameManager.AddLives(9);
			}
			state = 2;
		}

		if ( state == 2 && switchey == false) {
			Color colorTemp = myImage.color;
			// Uses unscaled time, so the fade runs while the game is paused; starting from 0 it
			// reaches 0.5 after about 3.3 seconds (0.5 / 0.15).
			colorTemp.a = myImage.color.a + 0.15f*Time.unscaledDeltaTime;
			myImage.color = colorTemp;
			if (myImage.color.a >= 0.5f) {
				colorTemp = myImage.color;
				colorTemp.a = 0.5f;
				myImage.color = colorTemp;
				switchey = true;
			}
		}

		// Every debug key and the screenshot crop below run only in the editor.
		if (Application.isEditor){
			if ( Input.GetKeyDown(KeyCode.Q) ) {
				// Clears one slot for each entry in UIItemListAction.GOList, then redraws the item
				// sprites.
				for (int i=0; i < UIItemListAction.GOList.Length; i++) {
					PlayerPrefs.SetInt("ItemID"+i, -1);
					PlayerPrefs.SetInt("ItemAmount"+i, 0);
				}
				UIItemListAction.ForceUpdateSprites();
			}


			if ( Input.GetKeyDown(KeyCode.W) ) {
				PlayerPrefs.SetInt("CurrentLives", 5);
				PlayerPrefs.SetInt("CurrentSpins", 5);
			}

			if ( Input.GetKeyDown(KeyCode.K) ) {
				PlayerPrefs.SetInt("CurrentLives", 0);
				PlayerPrefs.SetInt("CurrentSpins", 0);
			}

			if (Input.GetKeyDown(KeyCode.E)) {
				InfiniteLivesManager.EndHIL();
			}

			if ( Input.GetKeyDown(KeyCode.M) ) {
				int p = PlayerPrefs.GetInt("GotMonkeyPopPlus");
				if (p==0) PlayerPrefs.SetInt("GotMonkeyPopPlus", 1);
				if (p==1) PlayerPrefs.SetInt("GotMonkeyPopPlus", 0);

				print("chimpy pop plus active status: " + PlayerPrefs.GetInt("GotMonkeyPopPlus"));
			}

			if ( Input.GetKeyDown(KeyCode.N) ) {
				//give player 3 nukes
				PlayerPrefs.SetInt("ItemID0", 6);
				PlayerPrefs.SetInt("ItemAmount0", 1);
				PlayerPrefs.SetInt("ItemID1", 6);
				PlayerPrefs.SetInt("ItemAmount1", 1);
				PlayerPrefs.SetInt("ItemID2", 6);
				PlayerPrefs.SetInt("ItemAmount2", 1);
				print ("gave player 3 nukes");
			}

			if ( Input.GetKeyDown(KeyCode.O) ) {
				PlayerPrefs.SetInt("GotMonkeyPopPlus", 0);
			}

			if ( Input.GetKeyDown(KeyCode.I) ) {
				int switchy = 0;
				if (PlayerPrefs.GetInt("UsedFirstItem") == 1 ) switchy = 0;
				if (PlayerPrefs.GetInt("UsedFirstItem") == 0 ) switchy = 1;
				PlayerPrefs.SetInt("UsedFirstItem", switchy);

				print("UsedFirstItem? "+ switchy);
			}

			if ( Input.GetKeyDown(KeyCode.BackQuote) ) {
				int screenCapIter = PlayerPrefs.GetInt("ScreenCapIter");
				string scAttemptFilename = Application.persistentDataPath + "/" + "MyScreenCap" + screenCapIter;
				print("Screencap at " + scAttemptFilename);
				// Never overwrites: if the numbered file exists, nothing is captured and the
				// counter stays the same.
				if (File.Exists(scAttemptFilename + ".jpg") == false) {
					PlayerPrefs.SetInt("ScreenCapIter", screenCapIter+1);
					DdFn.PlayAnySound("CrankRelease", 1, 1);
					Application.CaptureScreenshot(scAttemptFilename+".jpg", 4);
					//give a bit of time for the screenshot to write. This is kind of hacky.....
					screenCapTimer = 1f;
					screenCapPath = scAttemptFilename;
					scheduledScreenCapResize = true;
				}
				else print("screencap filename exists already ! Reset PlayerPref \"ScreenCapIter\" ID:" + PlayerPrefs.GetInt("ScreenCapIter"));
			}

			screenCapTimer -= 1f * Time.unscaledDeltaTime;
			// The write is not waited on; if the file is still missing after the delay, the check
			// is repeated a second later.
			if (screenCapTimer < 0 && scheduledScreenCapResize) {
				if (File.Exists(screenCapPath + ".jpg")) {
					print("cropping screencap!");
					Texture2D screenCapTex = null;
					byte[] fileData = null;
					byte[] croppedData = null;
					fileData = File.ReadAllBytes(screenCapPath + ".jpg");
					screenCapTex = new Texture2D(2, 2);
					screenCapTex.LoadImage(fileData);
					// Keeps a centred band whose height is width * 0.5625 (9/16): a 1920 x 1440
					// capture keeps 1080 rows and skips 180 at the bottom and 180 at the top.
					int excessHeight = (int)(screenCapTex.height - screenCapTex.width * 0.5625f);
					Color[] croppedPixels = screenCapTex.GetPixels(0, (int)(excessHeight * 0.5f), screenCapTex.width, (int)(screenCapTex.width * 0.5625f), 0);
					// The pixels are read before Resize because Resize discards the texture's
					// contents; they are written back at the new size.
					screenCapTex.Resize(screenCapTex.width, (int)(screenCapTex.width * 0.5625f));
					screenCapTex.SetPixels(croppedPixels, 0);
					screenCapTex.Apply();
					croppedData = screenCapTex.EncodeToJPG(85);
					// The original capture stays; the crop goes to a separate _HDAspect file at
					// JPEG quality 85.
					File.WriteAllBytes(screenCapPath + "_HDAspect.jpg", croppedData);
					print("screencap written to:" + screenCapPath + "_HDAspect.jpg");
					scheduledScreenCapResize = false;
				}
				else screenCapTimer = 1f;
			}


			if ( Input.GetKeyDown(KeyCode.P) ) {
				GameManager.perfectPlayerActive = !GameManager.perfectPlayerActive;
				print("Perfect player active: "+ GameManager.perfectPlayerActive);
			}


			if ( Input.GetKeyDown(KeyCode.V) ) {

				UIItemListAction.ForceEnter();
				GameObject prizeRewardGO = Instantiate(Resources.Load("UIPrizeAnnounce", typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
				((UIPrizeAnnounceAction) prizeRewardGO.GetComponent(typeof(UIPrizeAnnounceAction))).SetSprite(5, 17);
				PauseItemAction.noTouchie = true;
			}

			if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt)) {
				if (Input.GetKeyDown(KeyCode.Return)) {
					print("fullscreen toogle!");
					Screen.fullScreen = !Screen.fullScreen;
				}
			}
		}
	}

	/// <summary>
	/// Sent by TitleScreenAction before it loads the overworld; restarts the upgrade check and the
	/// fade.
	/// </summary>
	public void KickOff () {
		state = 1;
	}

	/// <summary>
	/// Does straight away what state 1 does for a saved purchase, and also sets pro mode and plays
	/// a sound; it does not write the saved flag.
	/// </summary>
	public void JustBoughtMPP() {
		myImage.sprite = Resources.Load("WatermarkPlus", typeof(Sprite)) as Sprite;
		transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
		transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
		GameManager.isProMode = true;
		GameManager.AddLives(9);
		DdFn.PlayAnySound("ThankYou", 1.5f, 1);
	}

	//message from Product::ProductCallBack
	public void AdRewards( int result ) {
		GameObject genericUI = null;

		string message = "Ad results...";

		// A full view (1) pays out only when AdPrizeID is not -1.
		if (result == 1 && PlayerPrefs.GetInt("AdPrizeID")!=-1) {

			UIItemListAction.ForceEnter();
			GameObject prizeRewardGO = Instantiate(Resources.Load("UIPrizeAnnounce", typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
			((UIPrizeAnnounceAction) prizeRewardGO.GetComponent(typeof(UIPrizeAnnounceAction))).SetSprite(PlayerPrefs.GetInt("AdPrizeID"), PlayerPrefs.GetInt("AdPrizeAmount"));
			PauseItemAction.noTouchie = true;

			//hack, refill lives, ad prize id is updated in product action
			if (PlayerPrefs.GetInt("AdPrizeID") == 22) GameManager.AddLives(1);
			// Prize IDs 22 and 23 also add 1 and 3 lives directly, on top of the panel.
			if (PlayerPrefs.GetInt("AdPrizeID") == 23) GameManager.AddLives(3);

		}

		// Results 2 and 3 show a notice instead; any other result does nothing.
		if (result == 2) {
			genericUI = Instantiate(Resources.Load("GenericNoticeUI", typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;		
			message = "You skipped the ad! You can't claim your prize unless you watch it all the way through...";
			genericUI.SendMessage("SetText", message, SendMessageOptions.DontRequireReceiver);


		}

		if (result == 3) {
			genericUI = Instantiate(Resources.Load("GenericNoticeUI", typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;		
			message = "Ad failed to load! \nMaybe a bad network connection?";
			genericUI.SendMessage("SetText", message, SendMessageOptions.DontRequireReceiver);
		}
	}
}
