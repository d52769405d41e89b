/*
 * Drives the new-high-score jiggle by hand: after 1.25 s it plays a sound and scrubs the clip
 * forward; GoAway jumps to the clip's end and scrubs it backward.
 */
using System;
using UnityEngine;

[Serializable]
public class NewHighScoreAction : MonoBehaviour
{
	private int state = -1;

	private float tempTimer;

	public virtual void OnEnable()
	{
		gameObject.animation.Play("NewHighScoreJiggle");
	}

	public virtual void Update()
	{
		if (state == -1)
		{
			// Counts in unscaled time, so the delay holds even if timeScale changes.
			tempTimer += 1 * Time.unscaledDeltaTime;
			if (tempTimer > 1.25f)
			{
				DdFn.PlayAnySoundNoTime("NewHighScore", 0.7f, 1f, false);
				state = 0;
			}
		}
		if (state == 0)
		{
			gameObject.animation["NewHighScoreJiggle"].time += 1 * Time.unscaledDeltaTime;
		}
		if (state == 1)
		{
			gameObject.animation["NewHighScoreJiggle"].time -= 1 * Time.unscaledDeltaTime;
		}
	}

	public virtual void GoAway()
	{
		state = 1;
		gameObject.animation.Play("NewHighScoreJiggle");
		gameObject.animation["NewHighScoreJiggle"].normalizedTime = 1f;
	}
}
