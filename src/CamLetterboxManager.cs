using UnityEngine;
using System;

/// <summary>
/// On the main camera: keeps the field of view authored for a 16:9 screen, fitted to the screen's
/// aspect, so the map shows the same width on any screen.
/// </summary>
[Serializable]
public class CamLetterboxManager : MonoBehaviour
{
	public static float initialFoV;
	public static Camera currentCam;

	public virtual void Awake () {
		currentCam = GetComponent<Camera>();
		initialFoV = currentCam.fieldOfView;
		currentCam.fieldOfView = initialFoV*(16f/9f)/currentCam.aspect;
	}
}
