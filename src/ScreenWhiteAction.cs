using UnityEngine;
using System;

[Serializable]
public class ScreenWhiteAction : MonoBehaviour
{
	public static void WhiteFadeOut (float fadeTime, int timeOffset) {
	}

	public static void WhiteFadeIn (float fadeTime, int timeOffset) {
	}

	public static void MoveForward () {
	}

	public void SetWait (float wait) {
	}
}
