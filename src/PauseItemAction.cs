using UnityEngine;
using System;

[Serializable]
public class PauseItemAction : MonoBehaviour
{
	[NonSerialized]
	public static bool noTouchie;
	[NonSerialized]
	public static bool trashMode;
}
