using UnityEngine;
using System;

[Serializable]
public class OverWorldManager : MonoBehaviour
{
	// True while a cutscene plays on the overworld; the player's taps are ignored meanwhile.
	[NonSerialized]
	public static bool cinemaing;

	public static void AddCages () {
	}

	public static void RemoveCages () {
	}
}
