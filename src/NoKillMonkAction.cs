using System;
using UnityEngine;

[Serializable]
public class NoKillMonkAction : MonoBehaviour
{
	public Camera myCutoutCam;

	public virtual void Start()
	{
		gameObject.animation.Play("Idle");
		float inverseAspect = 1f / Camera.main.aspect;
		// Fits the cutout camera's size to the screen shape. For example, at 16:9 inverseAspect = 0.5625,
		// which gives 2 + 0.025*2.19 ≈ 2.05.
		myCutoutCam.orthographicSize = 2f + (inverseAspect - 0.5375f) * (inverseAspect * 3.9f);
	}
}
