using UnityEngine;
using System;

/// <summary>
/// The game's shared state: settings read from PlayerPrefs at the title screen, and the current
/// match's rules and counters, which Almighty resets when a level loads.
/// </summary>
public static class GameManager
{
	// Mode and rules of the current level, copied from its Almighty.
	[NonSerialized]
	public static int gameMode;
	[NonSerialized]
	public static bool isTimed;
	[NonSerialized]
	public static float matchTimer;
	// -1 spares no monkey; -2 means the spared monkey was hit and the match is lost.
	[NonSerialized]
	public static int spareThisMonkey = -1;
	[NonSerialized]
	public static bool metalMonkeyMode;
	// The title screen throws coconuts without an Almighty, so the multiplier starts at 1.
	[NonSerialized]
	public static float coconutSpeedMultiply = 1;
	[NonSerialized]
	public static float pooRateMin;
	[NonSerialized]
	public static float pooRateMax;
	[NonSerialized]
	public static float speedBoostSwitchTimer;
	[NonSerialized]
	public static float maxSunBrightness;
	[NonSerialized]
	public static bool isRaining;
	[NonSerialized]
	public static float levelBaseTimeScale;
	[NonSerialized]
	public static float levelSlowTimeScale;
	[NonSerialized]
	public static string levelIDString;
	[NonSerialized]
	public static float offScreenHeight = 20;

	// Holes of the Holey Monkeys mode; -1 blacklists no hole.
	[NonSerialized]
	public static GameObject[] holeGOArray;
	[NonSerialized]
	public static int holeBlacklistIndex = -1;

	// Match progress.
	[NonSerialized]
	public static bool matchStarted;
	[NonSerialized]
	public static bool matchEnded;
	[NonSerialized]
	public static bool matchLost;
	[NonSerialized]
	public static bool matchForfeited;
	[NonSerialized]
	public static int matchScore;
	[NonSerialized]
	public static int bananaCount;
	[NonSerialized]
	public static int yellowBananaCount;
	[NonSerialized]
	public static int yellowSavedCount;
	[NonSerialized]
	public static bool bananaGotTouched;
	[NonSerialized]
	public static int monkeyCount;
	[NonSerialized]
	public static int spawnTreesActive;
	[NonSerialized]
	public static int monkeysDefeated;
	[NonSerialized]
	public static int monkeysTotal;
	[NonSerialized]
	public static int allMonkeysInMatch;
	[NonSerialized]
	public static int monkeyDefeatTarget;
	// -1 is no monkey type, so the first kill starts no combo.
	[NonSerialized]
	public static int lastMonkeyKilled = -1;
	[NonSerialized]
	public static int killComboCount;
	[NonSerialized]
	public static int coconutsThrown;
	[NonSerialized]
	public static int coconutMonkeyHitCount;
	[NonSerialized]
	public static int foundLevelSecret;
	[NonSerialized]
	public static bool crateUsed;
	[NonSerialized]
	public static bool disableCoconuts;
	[NonSerialized]
	public static bool disablePause;
	[NonSerialized]
	public static bool isNuking;
	[NonSerialized]
	public static bool isTimeWarping;
	[NonSerialized]
	public static GameObject powerUpGO;
	[NonSerialized]
	public static bool perfectPlayerActive;
	// What the last play earned ("win", "lose", "allmonkey", ...), read by the overworld.
	[NonSerialized]
	public static string[] lastPlayAchievements = new string[0];

	// Settings and the overworld.
	[NonSerialized]
	public static float musicVolume;
	[NonSerialized]
	public static float soundVolume;
	[NonSerialized]
	public static float globalMusicScale = 1;
	[NonSerialized]
	public static float globalSoundScale = 1;
	[NonSerialized]
	public static int vibrationLevel;
	[NonSerialized]
	public static AudioSource currentMusic;
	[NonSerialized]
	public static bool isProMode;
	[NonSerialized]
	public static bool spinnerSpinning;
	[NonSerialized]
	public static bool worldSwitching;
	// Percent of a world's bananas needed to open the next world, indexed by the two-digit world
	// number (CurrentWorld), so 100 entries.
	[NonSerialized]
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
