using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// The full-screen white panel (ScreenWhitePanel). It fades to white or to clear at a speed a
/// second; a negative offset delays the fade by that many seconds, as a negative start time
/// delays an animation.
/// </summary>
[Serializable]
public class ScreenWhiteAction : MonoBehaviour
{
	Graphic panel;
	float fadeFrom;
	float fadeTo;
	float fadeSpeed;
	float fadeTime = 1;

	void Awake () {
		panel = (Graphic)GetComponent(typeof(Graphic));
	}

	void Update () {
		fadeTime = Mathf.Min(1, fadeTime + fadeSpeed * Time.unscaledDeltaTime);
		Color col = panel.color;
		col.a = Mathf.Lerp(fadeFrom, fadeTo, fadeTime);
		panel.color = col;
	}

	void Fade (float to, float speed, float offset) {
		fadeFrom = panel.color.a;
		fadeTo = to;
		fadeSpeed = speed;
		fadeTime = offset * speed;
	}

	static ScreenWhiteAction current {
		get { return (ScreenWhiteAction)GameObject.Find("ScreenWhitePanel").GetComponent(typeof(ScreenWhiteAction)); }
	}

	public static void WhiteFadeOut (float speed, int timeOffset) {
		current.Fade(0, speed, timeOffset);
	}

	public static void WhiteFadeIn (float speed, int timeOffset) {
		current.Fade(1, speed, timeOffset);
	}

	public static void MoveForward () {
		current.transform.SetAsLastSibling();
	}

	public void SetWait (float wait) {
		Color col = panel.color;
		col.a = 1;
		panel.color = col;
		Fade(0, 1, -wait);
	}
}
