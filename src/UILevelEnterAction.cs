/*
 * Runs the overworld level-entry dialog. ApplyIntro shows its canvas and plays the intro,
 * ApplyOutro dismisses it, and ApplyYestro confirms. Update watches the clips to play a beep,
 * clear the outro and confirm flags and fade the music. Past 75% of the confirm clip, state 1
 * narrows the camera's field of view toward 1 degree, tilts the camera and fades the screen white.
 * It then saves the level ID and loads that level's scene.
 */
using UnityEngine;

[System.Serializable]
public class UILevelEnterAction : MonoBehaviour {

	bool isOutro;
	/// <summary>
	/// Static, so its value is shared by all instances of this component.
	/// </summary>
	public static bool isYestro;
	GameObject overWorldManager;
	OverWorldManager overWorldScript;
	private UnityEngine.UI.Graphic screenWhitePanel;
	int state;
	float lerpFactor;
	public string levelIDString;
	/// <summary>
	/// Starts true so no beep plays before an intro. ApplyIntro clears it.
	/// </summary>
	bool didEndBeep = true;
	bool fadeMade;
	
	public GameObject screenCapGetter;
	
	void Start()
	{
		overWorldManager = GameObject.Find("OverWorldManager");
		overWorldScript = (OverWorldManager)overWorldManager.GetComponent(typeof(OverWorldManager));
		screenWhitePanel = (UnityEngine.UI.Graphic)GameObject.Find("ScreenWhitePanel").GetComponent(typeof(UnityEngine.UI.Graphic));
		((Canvas)transform.parent.parent.gameObject.GetComponent(typeof(Canvas))).enabled = false;
	}
	
	void Update()
	{
		
		if(animation["UILevelEnterIntro"].normalizedTime > 0.65f && !isOutro && !didEndBeep)
		{
			didEndBeep = true;
			DdFn.PlayAnySound("LevelEnterDialogueBeep",0.75f,1.1f);
		}
		
		if(!animation.isPlaying && isOutro == true)
		{
			OverWorldManager.cinemaing = false;
			isOutro = false;
		}
		
		if(!animation.isPlaying && isYestro == true)
		{
			isYestro = false;
		}
		
		if(animation["UILevelEnterYestro"].normalizedTime > 0.1f && !fadeMade)
		{
			DdFn.FadeSound(GameManager.currentMusic,0.4f,0.0f);
			fadeMade = true;
		}
		if(animation["UILevelEnterYestro"].normalizedTime > 0.75f)
		{
			state = 1;
		}
		
		if(state == 1)
		{
			// The starting field of view adjusts the initial value for aspect ratios other than
			// 16:9. For example, 60 at 4:3 becomes 60*1.778/1.333 = 80.
			Camera.main.fieldOfView = Mathf.SmoothStep(CamLetterboxManager.initialFoV*(16f/9f)/(CamLetterboxManager.currentCam.aspect),1,lerpFactor);
			Vector3 camAngles = Camera.main.transform.localEulerAngles;
			camAngles.x = Mathf.SmoothStep(48,50,lerpFactor);
			Camera.main.transform.localEulerAngles = camAngles;
			
			Color tempColor = screenWhitePanel.color;
			tempColor.a = Mathf.SmoothStep(0,1,lerpFactor);
			screenWhitePanel.color = tempColor;
			
			// Advances 3 per scaled second, so the zoom and fade last about a third of a second.
			lerpFactor += 3 * Time.deltaTime;
			if(lerpFactor > 1)
			{
				// int.Parse drops leading zeros, so an ID like 0102 is saved as 102 while the
				// scene name keeps the string.
				PlayerPrefs.SetInt("CurrentLevel",int.Parse(levelIDString));
				Application.LoadLevel("Level"+levelIDString);
				state = 2;
			}
		}
		
	}
	
	public virtual void ApplyIntro(float parameter)
	{
		DdFn.PlayAnySound("LevelEnterDialogueUp",1.5f,1.15f);
		didEndBeep = false;
		((Canvas)transform.parent.parent.gameObject.GetComponent(typeof(Canvas))).enabled = true;
		transform.animation.Play("UILevelEnterIntro");
		transform.animation["UILevelEnterIntro"].speed = 1.25f;
		isOutro = false;
	}
	
	public virtual void ApplyOutro(float paramter)
	{
		// Further calls while the outro is active replay neither sounds nor animation.
		if(isOutro == false)
		{
			DdFn.PlayAnySound("UIButtonPress",0.7f,1);
			DdFn.PlayAnySound("LevelEnterDialogueOut",1.5f,1.1f);
			transform.animation.Play("UILevelEnterOutro");
		}
		isOutro = true;
	}
	
	public virtual void ApplyYestro(float parameter)
	{	
		if(isYestro == false)
		{
			DdFn.PlayAnySound("PressYes",0.7f,1.2f);
			DdFn.PlayAnySound("LevelEnterDialogueOut",1.5f,1.1f);
			DdFn.PlayAnySound("LevelEnterDialogueYesOut",1.5f,1);
			transform.animation.Play("UILevelEnterYestro");
		}
		isYestro = true;
	}

}
