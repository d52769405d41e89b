using UnityEngine;
using System;

[Serializable]
public class CamLetterboxManager : MonoBehaviour
{
	[NonSerialized]
	public static float initialFoV;
	[NonSerialized]
	public static Camera currentCam;
}
