/*
 * Shows the button and its image only while the stored CurrentLives is zero or less and
 * GotMonkeyPopPlus is 0, checked at Start and again whenever the static UpdateMe is called.
 * Pressing it spawns a notice with upsell text, plus a second UI that is handed that notice. A
 * once-per-second check hides the button when GameManager.isProMode turns on.
 */
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

[System.Serializable]
public class GetMPPButtonAction : MonoBehaviour {
	
	/// <summary>
	/// These are static so UpdateMe can reach them, which means Start must run before UpdateMe is
	/// called.
	/// </summary>
	public static Button myButton;
	public static Image myImage;
	private bool switchedToPro;
	public float timer;
	
	
	void Start () {
		myButton = transform.GetComponent<Button>();
		myButton.enabled = false;
		myImage = transform.GetComponent<Image>();
		myImage.enabled = false;
		if(PlayerPrefs.GetInt("CurrentLives") <= 0 && PlayerPrefs.GetInt("GotMonkeyPopPlus") == 0)
		{
			myButton.enabled = true;
			myImage.enabled = true;
		}
	}
	void Update () {
		// Unscaled time keeps the check counting even when Time.timeScale is zero.
		timer += 1*Time.unscaledDeltaTime;
		if(timer >= 1)
		{
			//do this once per second, for efficiency
			
			if(GameManager.isProMode && !switchedToPro)
			{
				//switched to pro, remove this button
				myButton.enabled = false;
				myImage.enabled = false;
				switchedToPro = true;
			}
			timer = 0;
		}
	}
	
	public void PressedGetMPPButton () {
			GetComponent<Animation>().Play("JiggleScore");
			DdFn.PlayAnySound("UIButtonPress", 0.7f, 1f);
			GameObject getLives = Instantiate (Resources.Load ("GenericNoticeUI"), Vector3.zero, Quaternion.identity) as GameObject;
			string words = "Sure,  you  could  spin  for  a  chance  at  some  extra  lives... \n But  why  not  get  Chimpy  Pop  Plus  and  have  \n INFINITE  LIVES  FOREVER?";
			getLives.SendMessage("SetText", words, SendMessageOptions.DontRequireReceiver);
			GameObject confirmMPP = Instantiate (Resources.Load ("GetMonkeyPopPlusUI"), Vector3.zero, Quaternion.identity) as GameObject;
			confirmMPP.SendMessage("GetCreator", getLives, SendMessageOptions.DontRequireReceiver);
	}
	public static void UpdateMe () {
		if(PlayerPrefs.GetInt("CurrentLives") <= 0 && PlayerPrefs.GetInt("GotMonkeyPopPlus") == 0)
		{
			myButton.enabled = true;
			myImage.enabled = true;
		}
	}
}
