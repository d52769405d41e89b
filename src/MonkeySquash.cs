/*
 * Animates squash and stretch pulses on the local scale. The Apply methods choose a state and
 * restart lerpFactor; LateUpdate shapes z from impulse, sets x and y to 1/z, and at lerpFactor 20
 * returns to idle state 0 at unit scale. Because squashState starts at 1, a squash plays on spawn.
 */
using System;
using UnityEngine;

[Serializable]
public class MonkeySquash : MonoBehaviour
{
	private Vector3 tempScale;

	private float lerpFactor;

	private int squashState = 1;

	private float sineX;

	public virtual void Start()
	{
		tempScale = new Vector3(1f, 1f, 1f);
	}

	public virtual void LateUpdate()
	{
		if (squashState == 1)
		{
			// With k 0.75 the impulse peaks at 1 when lerpFactor is 1.33, giving z = 0.45 and x =
			// y ≈ 2.22; at lerpFactor 0, z is 1.
			tempScale.z = 1 - impulse(0.75f, lerpFactor);
			tempScale.z *= 0.55f;
			tempScale.z += 0.45f;
			lerpFactor += 30f * Time.deltaTime;
			tempScale.x = 1f / tempScale.z;
			tempScale.y = tempScale.x;
			if (lerpFactor >= 20)
			{
				squashState = 0;
				tempScale = new Vector3(1f, 1f, 1f);
			}
		}
		if (squashState == 2)
		{
			tempScale.z = impulse(0.5f, lerpFactor) * 0.75f;
			tempScale.z += 1;
			lerpFactor += 20f * Time.deltaTime;
			tempScale.x = 1f / tempScale.z;
			tempScale.y = tempScale.x;
			if (lerpFactor >= 20)
			{
				squashState = 0;
				tempScale = new Vector3(1f, 1f, 1f);
			}
		}
		if (squashState == 3)
		{
			tempScale.z = impulse(0.5f, lerpFactor) * 0.75f;
			sineX += 20 * Time.deltaTime;
			sineX = Mathf.Clamp(sineX, 0f, Mathf.PI);
			tempScale.z -= Mathf.Sin(sineX) * 0.75f;
			tempScale.z += 1;
			lerpFactor += 20f * Time.deltaTime;
			tempScale.x = 1f / tempScale.z;
			tempScale.y = tempScale.x;
			if (lerpFactor >= 20)
			{
				squashState = 0;
				tempScale = new Vector3(1f, 1f, 1f);
			}
		}
		transform.localScale = tempScale;
	}

	public virtual void ApplySquash(Vector4 vecFour)
	{
		squashState = 1;
		lerpFactor = 0f;
	}

	public virtual void ApplyStretch(Vector4 vecFour)
	{
		squashState = 2;
		lerpFactor = 0f;
	}

	public virtual void ApplySquetch(Vector4 vecFour)
	{
		squashState = 3;
		lerpFactor = 0f;
		sineX = 0f;
	}

	/// <summary>
	/// Returns k*x*e^(1-k*x): 0 at x = 0, a peak of 1 at x = 1/k, then decaying toward 0.
	/// </summary>
	public virtual float impulse(float k, float x)
	{
		float kx = k * x;
		return kx * Mathf.Exp(1f - kx);
	}
}
