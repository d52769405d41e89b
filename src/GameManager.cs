using UnityEngine;
using System;

/// <summary>
/// The game's shared state: settings read from PlayerPrefs at the title screen, and the current
/// match's rules and counters, which Almighty resets when a level loads.
/// </summary>
public static class GameManager
{
	// Mode and rules of the current level, copied from its Almighty.
	public static int gameMode;
	public static bool isTimed;
	public static float matchTimer;
	// -1 spares no monkey; -2 means the spared monkey was hit and the match is lost.
	public static int spareThisMonkey = -1;
	public static bool metalMonkeyMode;
	// The title screen throws coconuts without an Almighty, so the multiplier starts at 1.
	public static float coconutSpeedMultiply = 1;
	public static float pooRateMin;
	public static float pooRateMax;
	public static float speedBoostSwitchTimer;
	public static float maxSunBrightness;
	public static bool isRaining;
	public static float levelBaseTimeScale;
	public static float levelSlowTimeScale;
	public static string levelIDString;
	public static float offScreenHeight = 20;

	// Holes of the Holey Monkeys mode; -1 blacklists no hole.
	public static GameObject[] holeGOArray;
	public static int holeBlacklistIndex = -1;

	// Match progress.
	public static bool matchStarted;
	public static bool matchEnded;
	public static bool matchLost;
	public static bool matchForfeited;
	public static int matchScore;
	public static int bananaCount;
	public static int yellowBananaCount;
	public static int yellowSavedCount;
	public static bool bananaGotTouched;
	public static int monkeyCount;
	public static int spawnTreesActive;
	public static int monkeysDefeated;
	public static int monkeysTotal;
	public static int allMonkeysInMatch;
	public static int monkeyDefeatTarget;
	// -1 is no monkey type, so the first kill starts no combo.
	public static int lastMonkeyKilled = -1;
	public static int killComboCount;
	public static int coconutsThrown;
	public static int coconutMonkeyHitCount;
	public static int foundLevelSecret;
	public static bool crateUsed;
	public static bool disableCoconuts;
	public static bool disablePause;
	public static bool isNuking;
	public static bool isTimeWarping;
	public static GameObject powerUpGO;
	public static bool perfectPlayerActive;
	// What the last play earned ("win", "lose", "allmonkey", ...), read by the overworld.
	public static string[] lastPlayAchievements = new string[0];

	// Settings and the overworld.
	public static float musicVolume;
	public static float soundVolume;
	public static float globalMusicScale = 1;
	public static float globalSoundScale = 1;
	public static int vibrationLevel;
	public static AudioSource currentMusic;
	public static bool isProMode;
	public static bool spinnerSpinning;
	public static bool worldSwitching;
	// Percent of a world's bananas needed to open the next world, indexed by the two-digit world
	// number (CurrentWorld), so 100 entries.
	public static float[] worldBananasNeeded;

	static GameManager () {
		worldBananasNeeded = new float[100];
		for (int i = 0; i < worldBananasNeeded.Length; i++) {
			worldBananasNeeded[i] = 40;
		}
	}

	public static void AddLives (int n) {
		PlayerPrefs.SetInt("CurrentLives", PlayerPrefs.GetInt("CurrentLives") + n);
		LifeCountAction.UpdateLifeCount();
	}

	public static void AddSpins (int n) {
		PlayerPrefs.SetInt("CurrentSpins", PlayerPrefs.GetInt("CurrentSpins") + n);
	}

	// A time warp: the power-up's jiggle, then the level's slow scale until TimeSlowAction eases
	// time back after the given seconds. The slow scale is set first so that TimeSlowAction eases
	// back from it.
	public static void StartTimeWarp (float seconds) {
		Time.timeScale = levelSlowTimeScale;
		UnityEngine.Object.Instantiate(Resources.Load("UIPowerupTimeWarp", typeof(GameObject)), Vector3.zero, Quaternion.identity);
		new GameObject("TimeSlow").AddComponent<TimeSlowAction>().SetDuration(seconds);
	}

	// A cloud's prize is announced as an ad reward is (WatermarkAction.AdRewards), with an amount of 1.
	public static void TouchPrize (int prize, Vector3 position) {
		UIItemListAction.ForceEnter();
		GameObject prizeRewardGO = UnityEngine.Object.Instantiate(Resources.Load("UIPrizeAnnounce", typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
		((UIPrizeAnnounceAction) prizeRewardGO.GetComponent(typeof(UIPrizeAnnounceAction))).SetSprite(prize, 1);
		PauseItemAction.noTouchie = true;

		if (prize == 22) AddLives(1);
		if (prize == 23) AddLives(3);
		if (prize == 24) { AddLives(1); InfiniteLivesManager.SetHILFromNow(60f); }
		if (prize == 25) AddSpins(1);
		if (prize == 26) AddSpins(3);
	}
}
