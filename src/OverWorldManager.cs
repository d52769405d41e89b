using UnityEngine;
using System;

/// <summary>
/// The overworld map's manager: the cinematic flag that blocks the player's taps, and the cages on
/// levels the player can't enter for want of lives.
/// </summary>
[Serializable]
public class OverWorldManager : MonoBehaviour
{
	// True while a cutscene plays on the overworld; the player's taps are ignored meanwhile.
	public static bool cinemaing;

	public virtual void Awake () {
		// A map opens with no cinematic running, whatever the last one left behind (the level enter
		// zoom, a world switch). A world switch froze time while the next map loaded.
		cinemaing = false;
		if (GameManager.worldSwitching) {
			GameManager.worldSwitching = false;
			Time.timeScale = 1;
		}
	}

	public static void AddCages () {
		foreach (LevelNodeAction node in FindObjectsOfType(typeof(LevelNodeAction))) {
			node.CheckIfCageNeeded();
		}
	}

	public static void RemoveCages () {
		if (PlayerPrefs.GetInt("CurrentLives") <= 0) return;
		foreach (OWCageAction cage in FindObjectsOfType(typeof(OWCageAction))) {
			cage.SendMessage("CageOut");
		}
	}
}
