/*
 * Static helpers for the game: sounds that each get their own scene-persistent GameObject, fades
 * handed to a spawned fader prefab, easing curves, parsing of numeric name suffixes and decimal
 * strings, ordinal suffixes, surface snapping and camera placement. Sound volume is scaled by
 * GameManager.soundVolume. PlayAnySound and PlayAnySoundNoTime call PlayAnySoundLoop and then
 * change its looping and lifetime. The editor-only benchmark pair shares benchStart, so
 * QuickBenchA must run before QuickBenchB.
 */
using System;
using UnityEngine;

public static class DdFn
{
    /// <summary>
    /// Written by QuickBenchA and read by QuickBenchB; stays 0 outside the editor.
    /// </summary>
    public static float benchStart;

    public static string ReturnBob() {
		return "Bob";
	}

	/// <summary>
	/// Does nothing when the global sound volume is at or near zero; otherwise spawns the fader
	/// prefab from Resources, hands it the source and keeps the fader alive across scene loads.
	/// </summary>
	public static void FadeSound(AudioSource myAudioSource, float fadeSpeed, float fadeStartDelay) {

		if (GameManager.soundVolume <= 0.001f)
		{
			return;
		}
		GameObject myFaderInstance = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("AudioFaderAgent"), Vector3.zero, Quaternion.identity);
		((AudioFader)myFaderInstance.GetComponent(typeof(AudioFader))).FadeOut(myAudioSource, fadeSpeed, fadeStartDelay);
		UnityEngine.Object.DontDestroyOnLoad(myFaderInstance);
	}
	
	public static void FadeSoundIn(AudioSource myAudioSource, float fadeSpeed, float fadeStartDelay, float targetAudioVolume) {

		if (GameManager.soundVolume <= 0.001f)
		{
			return;
		}
		GameObject myFaderInstance = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("AudioFaderAgent"), Vector3.zero, Quaternion.identity);
		((AudioFader)myFaderInstance.GetComponent(typeof(AudioFader))).FadeIn(myAudioSource, fadeSpeed, fadeStartDelay, targetAudioVolume);
		UnityEngine.Object.DontDestroyOnLoad(myFaderInstance);
	}

	/// <summary>
	/// Volume example: volume 1 with soundVolume 1 gives 0.3. Pitch follows time scale: pitch 1 at
	/// timeScale 0.5 gives 0.5, and because Mathf.Lerp clamps its factor, any timeScale above 1
	/// gives pitch. The object is not destroyed here.
	/// </summary>
	public static AudioSource PlayAnySoundLoop(string audioName, float volume, float pitch) {
		GameObject tempGO = new GameObject();
		UnityEngine.Object.DontDestroyOnLoad(tempGO);
		tempGO.name = audioName;
		AudioSource aS = (AudioSource)tempGO.AddComponent(typeof(AudioSource));
		aS.clip = (AudioClip)Resources.Load(audioName, typeof(AudioClip));

		aS.volume = volume * (GameManager.soundVolume * 0.3f);
		aS.pitch = Mathf.Lerp(pitch - 1, pitch, Time.timeScale);
		aS.Play();
		aS.loop = true;
		return aS;
	}

	public static AudioSource PlayAnySound(string audioName, float volume, float pitch) {
		AudioSource tempAS = PlayAnySoundLoop(audioName, volume, pitch);
		tempAS.loop = false;
		// Lifetime is the clip length in seconds, not adjusted for pitch.
		UnityEngine.Object.Destroy(tempAS.gameObject, tempAS.clip.length);
		return tempAS;
	}

	public static AudioSource PlayAnySoundNoTime(string audioName, float volume, float pitch, bool doesLoop) {
		AudioSource tempAS = PlayAnySoundLoop(audioName, volume, pitch);
		// Replaces the time-scaled pitch with the raw value; a looping source gets no timed
		// destruction.
		tempAS.pitch = pitch;
		tempAS.loop = doesLoop;
		if (!doesLoop)
		{
			UnityEngine.Object.Destroy(tempAS.gameObject, tempAS.clip.length);
		}
		return tempAS;
	}
	
	public static AudioSource PlayAnySoundDelay(string audioName, float volume, float pitch, float delay) {
		GameObject tempGO = new GameObject();
		UnityEngine.Object.DontDestroyOnLoad(tempGO);
		tempGO.name = audioName;
		AudioSource aS = (AudioSource)tempGO.AddComponent(typeof(AudioSource));
		aS.clip = (AudioClip)Resources.Load(audioName, typeof(AudioClip));

		aS.volume = volume *
			(GameManager.soundVolume * 0.3f);
		aS.pitch = pitch;
		// Starts delay seconds from now on the audio DSP clock; this source neither loops nor gets
		// destroyed here.
		aS.PlayScheduled(AudioSettings.dspTime + delay);
		return aS;
	}

	/// <summary>
	/// Returns maxVal until lerpFactor passes 1, then swings between minVal and maxVal and settles
	/// on endVal. Example: min 0, max 10, end 5, lerpFactor 1.5, jiggleSpeed 1, decayStrength 1:
	/// the sine is 1, so JigVal is 0, and Lerp(0, 5, 0.5) gives 2.5.
	/// </summary>
	public static float JiggleLerp(float minVal, float maxVal, float endVal, float lerpFactor, float jiggleSpeed, float decayStrength) {
		float JL = maxVal;
		if (lerpFactor > 1) {
			float BeeSin = (lerpFactor - 1) * jiggleSpeed * Mathf.PI;
			float JigVal = -Mathf.Sin(BeeSin);//OVERSHOOT!
			JigVal += 1;
			JigVal *= 0.5f;
			JigVal *= maxVal-minVal;
			JigVal += minVal;
		JL = Mathf.Lerp(JigVal, endVal, Mathf.Clamp01((lerpFactor-1) * decayStrength));
		}
		return JL;
	}
	
	/// <summary>
	/// Adds to a plain lerp a sine wobble scaled by (1 − factor)², which is zero once factor
	/// reaches 1. Example: min 0, max 10, factor 0.5, amplitude 2, frequency 1: lerp 5, sine 1,
	/// times 0.5, times 1, result 5.5.
	/// </summary>
	public static float Overshoot(float minVal, float maxVal, float factor, float amplitude, float frequency) {
		float LR = Mathf.Lerp(minVal, maxVal, factor);
		float Sp = Mathf.Sin(factor* Mathf.PI * frequency);
		Sp *= Mathf.Pow(1-Mathf.Min(factor,1), 1);
		Sp *= amplitude * (1-Mathf.Min(factor,1));
		LR += Sp;
		return LR;
	}



	/// <summary>
	/// Ties keep the earlier entry; an empty array returns null.
	/// </summary>
	public static GameObject FindClosestGameObject(GameObject[] GOList, Vector3 position)
	{
		GameObject closest = null;
		float closestDistance = Mathf.Infinity;
		for (int i = 0; i < GOList.Length; i++)
		{
			float distance = Vector3.Distance(GOList[i].transform.position, position);
			if (distance < closestDistance) { closest = GOList[i]; closestDistance = distance; }
		}
		return closest;
	}

	/// <summary>
	/// ("Level12", 2) gives 12; a non-numeric tail gives -1, and digits longer than the string
	/// makes Substring throw.
	/// </summary>
	public static int GetIntExtension(string inputString, int digits) {
		string numString = inputString.Substring(inputString.Length-digits);
		int nS;
		if (!Int32.TryParse(numString, out nS)) {
			nS = -1;
		}
		return nS;

	}

	/// <summary>
	/// Widens the tail one character at a time, up to 9, keeping the last value that parsed:
	/// "Level12" parses "2", then "12", stops at "l12" and returns 12. A non-numeric last character
	/// gives -1; an empty string gives 0.
	/// </summary>
	public static int GuessIntExtension(string inputString) {
		string numString = null;
		int nS = 0;
		int returnInt = 0;
		for (int i = 0; i < 9 && i < inputString.Length; i++) {
			numString = inputString.Substring(inputString.Length - (i+1));
			bool wasInt = Int32.TryParse(numString, out nS);
			if (wasInt) {
				returnInt = nS;
			} else {
				if (i == 0) {
					returnInt = -1;
				}
				break;
			}
		}
		return returnInt;
	} 

	public static float ParseFloat(string inputString)
	{
		int CharCount = -1;
		bool noDecimal = false;
		int zeroCount = 0;
		
		for ( int i = 0 ; i<inputString.Length ; i++)
		{
			int iC;
			bool wasInt = Int32.TryParse(inputString.Substring(i,1), out iC);
			if (!wasInt)
			{
				if (inputString.Substring(i,1) == ".")
				{
					CharCount = i;
					if (CharCount == inputString.Length) 
					{
						noDecimal = true;
						CharCount = -1;
					}
				}
			}
		}
		bool letsgo = true;

		int tempInt = 0;
		float tempFloat = 0;
		if (CharCount != -1)//for NOT numbers (EX: .05)
		{		
			// Leading zeros of the fraction are counted here because parsing it as an int drops
			// them.
			for ( int j = 0 ; j < inputString.Length - (CharCount+1); j++)
			{
				if (inputString.Substring(CharCount+1+j,1) == "0")
				{
					zeroCount +=1;
				} else {
					break;
				}
			}
			letsgo = Int32.TryParse(inputString.Substring(0,inputString.Length - (inputString.Length - CharCount)), out tempInt);
            if (!letsgo)
            {
                tempInt = 0;
            }
			int tempDecimal;
			letsgo = Int32.TryParse(inputString.Substring(CharCount+1,inputString.Length - (CharCount+1)), out tempDecimal);
            if (!letsgo)
            {
                tempDecimal = 0;
            }
            // Example "3.05": integer 3, fraction "05" parses as 5, one tenth per digit of 5 gives
            // 0.5, one more for the leading zero gives 0.05, result 3.05.
            tempFloat = tempDecimal;
			for ( int j = 0 ; j < tempDecimal.ToString().Length; j++ )
			{
				tempFloat = tempFloat * 0.1f;
			}
			for (int k = 0; k < zeroCount; k++)
			{
				tempFloat = tempFloat * 0.1f;
			}
		}
		
		if (CharCount == -1)//for just numbers, like ints (EX: 1)
		{
			// With no point the whole string is parsed as an int, giving 0 on failure.
			letsgo = Int32.TryParse(inputString, out tempInt);
			tempFloat = 0;
		}
		// A negative number's fraction counts toward its sign, as does that of "-0.5".
		return inputString.StartsWith("-") ? tempInt - tempFloat : tempInt + tempFloat;
	}

	/// <summary>
	/// A tens digit of 1, as in 11 or 112, gives "th"; otherwise a last digit of 1, 2 or 3 gives
	/// "st", "nd" or "rd", so 22 gives "nd".
	/// </summary>
	public static string OrdinalString(int num) {
		string oS = "th";
		string NS = num.ToString();
		string tenP = "0";
		if (NS.Length > 1)
		{
			tenP = NS.Substring( NS.Length-2,1);
		}
		NS = NS.Substring(NS.Length-1);
		if (tenP != "1")
		{
			if (NS == "1") {
				oS = "st"; } 
			if (NS == "2") {
				oS = "nd"; } 
			if (NS == "3") {
				oS = "rd"; } 
		}
		
		return oS;
	}

    /// <summary>
    /// Casts from one unit above the object along its local down for up to 100 units; on a hit it
    /// aligns up with the surface normal, moves to the hit point and lifts by vOffset along the new
    /// up. Without a hit nothing changes.
    /// </summary>
    public static void RayPlace(GameObject tempGO, float vOffset) {
		RaycastHit SnapRayHit;
		if (Physics.Raycast(tempGO.transform.position + new Vector3(0.0f, 1.0f, 0.0f), -tempGO.transform.up * 10, out SnapRayHit, 100.0f))
		{
			tempGO.transform.up = SnapRayHit.normal;
			tempGO.transform.position = SnapRayHit.point;
			tempGO.transform.Translate(Vector3.up * vOffset, Space.Self);
		}
	}

	/// <summary>
	/// Keeps the object's viewport x and y and swaps the depth, giving the world point at that
	/// screen spot distance units from the main camera.
	/// </summary>
	public static Vector3 PositionToCamera(GameObject tempGO, float distance) {
		Vector3 g = Camera.main.WorldToViewportPoint(tempGO.transform.position);
		g.z = distance;
		return Camera.main.ViewportToWorldPoint(g);
	}

	public static void QuickBenchA() {
		if (Application.isEditor) {
			benchStart = Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// Prints elapsed milliseconds since QuickBenchA, times mult, to six decimals.
	/// </summary>
	public static void QuickBenchB(string customName, int mult) {
		if (Application.isEditor) {
			float benchDiff = (Time.realtimeSinceStartup - benchStart)*1000;
			benchDiff *= mult;
			MonoBehaviour.print("benchmark " + customName + ": " + benchDiff.ToString("f6"));
		}
    }

	public static void QuickBenchB() {
		QuickBenchB(string.Empty, 1);
    }
}
