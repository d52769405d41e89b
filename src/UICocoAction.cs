/*
 * Drives the coconut ammo icon. It swaps the sprite when the selected coconut type changes and
 * shows that type's ammo, never below zero. It swings the icon between 0 and 180 degrees to show
 * whether a coconut is held, playing a sound at each end.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UICocoAction : MonoBehaviour
{
	Text amountText;	
	Image cocoImage;
	int state;
	float timer;
	int lastCoconut = 0;
	float angleMangle;
	bool playedNewAmmo;
	bool playedOutOfAmmo = true;
	
	void Start()
	{
		cocoImage = (Image)transform.GetChild(0).gameObject.GetComponent(typeof(Image));
		amountText = (Text)transform.GetChild(1).gameObject.GetComponent(typeof(Text));
	}
	
	void LateUpdate()
	{
		if(MonkPlayerControl.currentCoconut != lastCoconut)
		{
			// Type 0 keeps the previous sprite, so the last coconut stays visible while the icon
			// flips away.
			if(MonkPlayerControl.currentCoconut != 0)		
			{
				lastCoconut = MonkPlayerControl.currentCoconut;
				cocoImage.sprite = (Sprite)Resources.Load("CoconutIcon"+MonkPlayerControl.currentCoconut,typeof(Sprite));	
			}
		}
		
		amountText.text = ""+Mathf.Max(MonkPlayerControl.currentAmmo[MonkPlayerControl.currentCoconut],0);		

		if(!GameManager.matchStarted && MonkPlayerControl.currentCoconut == 0)
		{
			Vector3 cacheRot = transform.localEulerAngles;
			cacheRot.z = 180;
			transform.localEulerAngles = cacheRot;
			angleMangle = 180;
		}
		
		if(state == 0 && GameManager.matchStarted == true)
		{		
			if(MonkPlayerControl.currentCoconut == 0)
			{angleMangle += 1000*Time.deltaTime;}		
			if(MonkPlayerControl.currentCoconut > 0)
			{angleMangle -= 1000*Time.deltaTime;}
			float tempZAngle = Mathf.Clamp(angleMangle,0,180);
			Vector3 cacheRot = transform.localEulerAngles;
			cacheRot.z = tempZAngle;
			transform.localEulerAngles = cacheRot;
			// The raw angle may overshoot the shown 0 to 180 range, which delays the next swing.
			// From -800 it takes 0.8 seconds at 1000 per second before the shown angle leaves 0.
			angleMangle = Mathf.Clamp(angleMangle,-800,1000);
			
			if(transform.localEulerAngles.z < 0.001f && !playedNewAmmo)
			{
				DdFn.PlayAnySound("NewAmmo",1,1);
				playedNewAmmo = true;
				playedOutOfAmmo = false;
			}
			
			if(transform.localEulerAngles.z > 150f && !playedOutOfAmmo)
			{
				DdFn.PlayAnySound("OutOfAmmo",1,1);
				playedOutOfAmmo = true;
				playedNewAmmo = false;
			}
		}	
	}
}
